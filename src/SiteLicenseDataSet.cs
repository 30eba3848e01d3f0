/*
 * Builds an in-memory DataSet of seven typed tables, each declared by "Name:TypeName" column
 * strings, with typed row classes whose getters read an unset column as its type's default. The
 * constructor adds every table first and only then the three relations, since a relation's columns
 * must already belong to tables of this DataSet. The relations tie Server and Scanner ids to
 * ServerToScanner link rows and Scanner ids to ScannerPort rows. Each table offers NewXRow and
 * AddXRow helpers, and most offer RemoveXRow; NewRowFromBuilder is what makes NewRow hand back the
 * typed row class that those helpers cast to.
 */
using System;
using System.Data;
using System.Linq;

namespace SiteLicenseServer
{
    /// <summary>
    /// The site license data store, kept by DataContext as DataStore.xml
    /// </summary>
    public class SiteLicenseDataSet : DataSet
    {
        #region Tables

        /// <summary>
        /// Each property is assigned once in the constructor to the same instance that goes into
        /// Tables, so the typed property and Tables["Server"] refer to one table.
        /// </summary>
        public SiteLicenseDataTable SiteLicense { get; private set; }
        public ServerDataTable Server { get; private set; }
        public ScannerDataTable Scanner { get; private set; }
        public ServerToScannerDataTable ServerToScanner { get; private set; }
        public ScannerPortDataTable ScannerPort { get; private set; }
        public PanelDataTable Panel { get; private set; }
        public UserDataTable User { get; private set; }

        #endregion

        /// <summary>
        /// Shared by the constructor, which creates the relation under this name, and
        /// GetScannerPortRows, which looks it up by name; the two must stay equal or the lookup
        /// finds no relation.
        /// </summary>
        private const string SCANNER_PORT_RELATION = "Scanner_ScannerPort";

        public SiteLicenseDataSet()
        {
            // DataSetName becomes the root element name when the DataSet is written to or read
            // from XML.
            DataSetName = "SiteLicenseDataSet";
            // Tables are added before any relation below, because Relations.Add needs both columns
            // to sit in tables of this DataSet.
            Tables.Add(SiteLicense = new SiteLicenseDataTable());
            Tables.Add(Server = new ServerDataTable());
            Tables.Add(Scanner = new ScannerDataTable());
            Tables.Add(ServerToScanner = new ServerToScannerDataTable());
            Tables.Add(ScannerPort = new ScannerPortDataTable());
            Tables.Add(Panel = new PanelDataTable());
            Tables.Add(User = new UserDataTable());

            // Removing a server or a scanner removes what hangs on it
            AddCascade("Server_ServerToScanner", Server.Columns["Id"], ServerToScanner.Columns["ServerId"]);
            AddCascade("Scanner_ServerToScanner", Scanner.Columns["Id"], ServerToScanner.Columns["ScannerId"]);
            AddCascade(SCANNER_PORT_RELATION, Scanner.Columns["Id"], ScannerPort.Columns["ScannerId"]);
        }

        /// <summary>
        /// Relations.Add with this overload also creates constraints: a unique constraint on the
        /// parent column and a foreign key on the child column whose default delete rule cascades.
        /// For example, a ServerToScanner row with ServerId 9 and no Server row 9 is refused, and
        /// two Scanner rows with the same Id are refused.
        /// </summary>
        private void AddCascade(string name, DataColumn parent, DataColumn child)
        {
            DataRelation relation = Relations.Add(name, parent, child);
            // Rows.Remove deletes a row and then accepts the change; the delete cascades to child
            // rows through the foreign key, and this rule makes the parent's AcceptChanges reach
            // those children too, so they leave the table instead of staying in the Deleted state.
            relation.ChildKeyConstraint.AcceptRejectRule = AcceptRejectRule.Cascade;
        }

        #region Base classes

        /// <summary>
        /// Base of every table here; TypedTableBase makes the table enumerable as TRow, so LINQ
        /// queries see typed rows.
        /// </summary>
        public abstract class StoreTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            protected StoreTable(string tableName, params string[] columns)
            {
                TableName = tableName;
                foreach (string column in columns)
                {
                    // For "LicenseVer:System.Int32" this gives the column name "LicenseVer" and
                    // the type int; all type names used are full names of core-library types, so
                    // Type.GetType resolves them without an assembly name.
                    string[] nameAndType = column.Split(':');
                    Columns.Add(nameAndType[0], Type.GetType(nameAndType[1]));
                }
            }

            /// <summary>
            /// Makes the column an auto-increment id starting from 1
            /// </summary>
            protected void SetIdentity(string column)
            {
                // Only the Server and Panel tables call this; Scanner ids have no auto-increment,
                // so callers have to set them.
                Columns[column].AutoIncrement = true;
                // With seed 1 and the default step of 1, the first row added gets Id 1 and the
                // next gets Id 2, unless a row sets its Id explicitly.
                Columns[column].AutoIncrementSeed = 1;
            }

            /// <summary>
            /// Counts every row held by the table, so a row that has been deleted but not yet
            /// accepted is still counted; RemoveXRow accepts at once, so rows removed that way are
            /// not.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// Together with NewRowFromBuilder, this lets DataTable create the typed row class, so
            /// the casts in the NewXRow helpers succeed.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }
        }

        public abstract class StoreRow : DataRow
        {
            protected StoreRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Reads a column, an unset value reads as the type's default
            /// </summary>
            protected T Get<T>(string column)
            {
                // IsNull is true for a column never set (DBNull). An unset ValidTo reads
                // DateTime.MinValue, an unset Key reads null and an unset IsOnline reads false.
                // The cast unboxes, so T must be the column's exact type: Get<int> on a Byte
                // column throws InvalidCastException.
                return IsNull(column) ? default(T) : (T)this[column];
            }
        }

        #endregion

        #region SiteLicense

        /// <summary>
        /// No key and no identity column, so nothing stops the table from holding more than one
        /// row.
        /// </summary>
        public class SiteLicenseDataTable : StoreTable<SiteLicenseRow>
        {
            public SiteLicenseDataTable() : base("SiteLicense", "LicenseVer:System.Int32", "SiteId:System.Int32",
                "SiteName:System.String", "ValidTo:System.DateTime", "IsOnline:System.Boolean",
                "MaxScannerCount:System.Int32", "MaxServerCount:System.Int32", "MaxChannelsCount:System.Int32",
                "MaxPeriod:System.Int32", "SmallPeriod:System.Int32", "SitePeriod:System.Int32",
                "PbMessage:System.String", "LicenseServerURL:System.String", "DashboardFlag:System.Boolean",
                "DataCenterFlag:System.Boolean", "Key:System.Byte[]", "Siganture:System.Byte[]")
            {
            }

            /// <summary>
            /// The row is detached until AddSiteLicenseRow puts it into Rows.
            /// </summary>
            public SiteLicenseRow NewSiteLicenseRow()
            {
                return (SiteLicenseRow)NewRow();
            }

            public void AddSiteLicenseRow(SiteLicenseRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SiteLicenseRow(builder);
            }
        }

        public class SiteLicenseRow : StoreRow
        {
            internal SiteLicenseRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// As with every getter here, an unset column and a stored 0 or false read the same;
            /// only the three IsXNull checks below can tell them apart.
            /// </summary>
            public int LicenseVer { get { return Get<int>("LicenseVer"); } set { this["LicenseVer"] = value; } }
            public int SiteId { get { return Get<int>("SiteId"); } set { this["SiteId"] = value; } }
            public string SiteName { get { return Get<string>("SiteName"); } set { this["SiteName"] = value; } }
            public DateTime ValidTo { get { return Get<DateTime>("ValidTo"); } set { this["ValidTo"] = value; } }
            public bool IsOnline { get { return Get<bool>("IsOnline"); } set { this["IsOnline"] = value; } }
            public int MaxScannerCount { get { return Get<int>("MaxScannerCount"); } set { this["MaxScannerCount"] = value; } }
            public int MaxServerCount { get { return Get<int>("MaxServerCount"); } set { this["MaxServerCount"] = value; } }
            public int MaxChannelsCount { get { return Get<int>("MaxChannelsCount"); } set { this["MaxChannelsCount"] = value; } }
            public int MaxPeriod { get { return Get<int>("MaxPeriod"); } set { this["MaxPeriod"] = value; } }
            public int SmallPeriod { get { return Get<int>("SmallPeriod"); } set { this["SmallPeriod"] = value; } }
            public int SitePeriod { get { return Get<int>("SitePeriod"); } set { this["SitePeriod"] = value; } }
            public string PbMessage { get { return Get<string>("PbMessage"); } set { this["PbMessage"] = value; } }
            public string LicenseServerURL { get { return Get<string>("LicenseServerURL"); } set { this["LicenseServerURL"] = value; } }
            public bool DashboardFlag { get { return Get<bool>("DashboardFlag"); } set { this["DashboardFlag"] = value; } }
            public bool DataCenterFlag { get { return Get<bool>("DataCenterFlag"); } set { this["DataCenterFlag"] = value; } }
            public byte[] Key { get { return Get<byte[]>("Key"); } set { this["Key"] = value; } }
            public byte[] Siganture { get { return Get<byte[]>("Siganture"); } set { this["Siganture"] = value; } }

            /// <summary>
            /// Needed because the getters hide DBNull: without this, an unset LicenseServerURL
            /// reads null and an unset flag reads false.
            /// </summary>
            public bool IsLicenseServerURLNull()
            {
                return IsNull("LicenseServerURL");
            }

            public bool IsDashboardFlagNull()
            {
                return IsNull("DashboardFlag");
            }

            public bool IsDataCenterFlagNull()
            {
                return IsNull("DataCenterFlag");
            }
        }

        #endregion

        #region Server

        public class ServerDataTable : StoreTable<ServerRow>
        {
            /// <summary>
            /// Id auto-increments from 1 and, through the relation, must be unique.
            /// </summary>
            public ServerDataTable() : base("Server", "Id:System.Int32", "ServerName:System.String",
                "LastSuccessTime:System.DateTime")
            {
                SetIdentity("Id");
            }

            public ServerRow NewServerRow()
            {
                return (ServerRow)NewRow();
            }

            public void AddServerRow(ServerRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Cascades to this server's ServerToScanner rows; Panel rows carry a ServerId but are
            /// bound by no relation, so they stay.
            /// </summary>
            public void RemoveServerRow(ServerRow row)
            {
                Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ServerRow(builder);
            }
        }

        public class ServerRow : StoreRow
        {
            internal ServerRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int Id { get { return Get<int>("Id"); } set { this["Id"] = value; } }
            public string ServerName { get { return Get<string>("ServerName"); } set { this["ServerName"] = value; } }
            /// <summary>
            /// Reads DateTime.MinValue while never set.
            /// </summary>
            public DateTime LastSuccessTime { get { return Get<DateTime>("LastSuccessTime"); } set { this["LastSuccessTime"] = value; } }
        }

        #endregion

        #region Scanner

        public class ScannerDataTable : StoreTable<ScannerRow>
        {
            /// <summary>
            /// Its Id is the parent column of two relations, so it must be unique and set by the
            /// caller.
            /// </summary>
            public ScannerDataTable() : base("Scanner", "Id:System.Int32")
            {
            }

            public ScannerRow NewScannerRow()
            {
                return (ScannerRow)NewRow();
            }

            public void AddScannerRow(ScannerRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Cascades to both the scanner's ServerToScanner rows and its ScannerPort rows, since
            /// the scanner is the parent of both relations.
            /// </summary>
            public void RemoveScannerRow(ScannerRow row)
            {
                Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ScannerRow(builder);
            }
        }

        public class ScannerRow : StoreRow
        {
            internal ScannerRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int Id { get { return Get<int>("Id"); } set { this["Id"] = value; } }

            public ScannerPortRow[] GetScannerPortRows()
            {
                // Finds the ScannerPort rows whose ScannerId equals this row's Id, through the
                // named relation, and returns an empty array when there are none. The cast holds
                // because ScannerPortDataTable builds ScannerPortRow instances.
                return GetChildRows(SCANNER_PORT_RELATION).Cast<ScannerPortRow>().ToArray();
            }
        }

        #endregion

        #region ServerToScanner

        public class ServerToScannerDataTable : StoreTable<ServerToScannerRow>
        {
            /// <summary>
            /// Both columns are foreign keys, so each pair must name an existing server and
            /// scanner; the pair has no unique constraint, so the same pair can be added twice.
            /// </summary>
            public ServerToScannerDataTable() : base("ServerToScanner", "ServerId:System.Int32", "ScannerId:System.Int32")
            {
            }

            public ServerToScannerRow NewServerToScannerRow()
            {
                return (ServerToScannerRow)NewRow();
            }

            public void AddServerToScannerRow(ServerToScannerRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ServerToScannerRow(builder);
            }
        }

        public class ServerToScannerRow : StoreRow
        {
            internal ServerToScannerRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ServerId { get { return Get<int>("ServerId"); } set { this["ServerId"] = value; } }
            public int ScannerId { get { return Get<int>("ScannerId"); } set { this["ScannerId"] = value; } }
        }

        #endregion

        #region ScannerPort

        public class ScannerPortDataTable : StoreTable<ScannerPortRow>
        {
            /// <summary>
            /// ScannerId must match an existing Scanner Id through the relation; Num has no unique
            /// constraint.
            /// </summary>
            public ScannerPortDataTable() : base("ScannerPort", "Num:System.Int32", "Type:System.Byte",
                "ScannerId:System.Int32", "NumOfPortsInPanel:System.Int32")
            {
            }

            public ScannerPortRow NewScannerPortRow()
            {
                return (ScannerPortRow)NewRow();
            }

            public void AddScannerPortRow(ScannerPortRow row)
            {
                Rows.Add(row);
            }

            public void RemoveScannerPortRow(ScannerPortRow row)
            {
                Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ScannerPortRow(builder);
            }
        }

        public class ScannerPortRow : StoreRow
        {
            internal ScannerPortRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int Num { get { return Get<int>("Num"); } set { this["Num"] = value; } }
            /// <summary>
            /// The column holds a Byte, so the getter unboxes as byte, and writing a value of
            /// another boxed type raises an error from the column.
            /// </summary>
            public byte Type { get { return Get<byte>("Type"); } set { this["Type"] = value; } }
            public int ScannerId { get { return Get<int>("ScannerId"); } set { this["ScannerId"] = value; } }
            public int NumOfPortsInPanel { get { return Get<int>("NumOfPortsInPanel"); } set { this["NumOfPortsInPanel"] = value; } }
        }

        #endregion

        #region Panel

        public class PanelDataTable : StoreTable<PanelRow>
        {
            /// <summary>
            /// Id auto-increments from 1; ServerId is a plain column with no foreign key, so it is
            /// not checked against the Server table.
            /// </summary>
            public PanelDataTable() : base("Panel", "Id:System.Int32", "Type:System.Byte", "Architecture:System.Byte",
                "NumOfPorts:System.Int32", "ServerId:System.Int32")
            {
                SetIdentity("Id");
            }

            public PanelRow NewPanelRow()
            {
                return (PanelRow)NewRow();
            }

            public void AddPanelRow(PanelRow row)
            {
                Rows.Add(row);
            }

            public void RemovePanelRow(PanelRow row)
            {
                Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PanelRow(builder);
            }
        }

        public class PanelRow : StoreRow
        {
            internal PanelRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int Id { get { return Get<int>("Id"); } set { this["Id"] = value; } }
            public byte Type { get { return Get<byte>("Type"); } set { this["Type"] = value; } }
            public byte Architecture { get { return Get<byte>("Architecture"); } set { this["Architecture"] = value; } }
            public int NumOfPorts { get { return Get<int>("NumOfPorts"); } set { this["NumOfPorts"] = value; } }
            public int ServerId { get { return Get<int>("ServerId"); } set { this["ServerId"] = value; } }
        }

        #endregion

        #region User

        public class UserDataTable : StoreTable<UserRow>
        {
            /// <summary>
            /// No key, so UserName values are not forced to be unique.
            /// </summary>
            public UserDataTable() : base("User", "UserName:System.String", "Password:System.Byte[]")
            {
            }

            public UserRow NewUserRow()
            {
                return (UserRow)NewRow();
            }

            public void AddUserRow(UserRow row)
            {
                Rows.Add(row);
            }

            public void RemoveUserRow(UserRow row)
            {
                Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UserRow(builder);
            }
        }

        public class UserRow : StoreRow
        {
            internal UserRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string UserName { get { return Get<string>("UserName"); } set { this["UserName"] = value; } }
            public byte[] Password { get { return Get<byte[]>("Password"); } set { this["Password"] = value; } }
        }

        #endregion
    }
}
