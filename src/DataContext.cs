using System;
using System.Linq;
using System.Web;
using System.IO.IsolatedStorage;
using System.IO;
using System.Data;
using System.Threading;

namespace SiteLicenseServer
{
    /// <summary>
    /// Wraps one shared data set. Each instance holds the static lock from construction to Dispose,
    /// so only one thread uses the set at a time. Nested instances on that thread share the set.
    /// </summary>
    public class DataContext : IDisposable
    {
        // Current data store implementation - a FileStream in IsolatedStorage
        private static int _instanceCounter = 0;
        private static object _lockObject = new object();
        private const string DATA_STORE_FILE = "DataStore.xml";

        private static SiteLicenseDataSet _dataSet;

        /// <summary>
        /// C'tor - manages the number of active instances, the lock is held until Dispose
        /// </summary>
        public DataContext()
        {
            // Monitor is reentrant, so nested contexts on the same thread add to the count instead
            // of blocking. Dispose must run on this same thread, or Monitor.Exit throws.
            Monitor.Enter(_lockObject);
            _instanceCounter++;
            // Only the outermost context loads the set; nested ones reuse it.
            if (_dataSet == null)
            {
                try
                {
                    _dataSet = Load();
                }
                catch
                {
                    // An unreadable store: this instance is never disposed, so release it here
                    _instanceCounter--;
                    Monitor.Exit(_lockObject);
                    throw;
                }
            }
        }

        /// <summary>
        /// D'tor - saves and disposes the data set when the last instance is disposed
        /// </summary>
        public void Dispose()
        {
            _instanceCounter--;
            // Only the outermost Dispose saves and drops the set, so the next context reads the
            // file again.
            if (_instanceCounter == 0)
            {
                _dataSet.AcceptChanges();
                Save();
                _dataSet = null;
            }
            Monitor.Exit(_lockObject);
        }

        public SiteLicenseDataSet DataSet
        {
            get { return _dataSet; }
        }

        /// <summary>
        /// Initializes the data store
        /// </summary>
        public static void Init()
        {
            // Initializes empty site licens db
            using (IsolatedStorageFile store = GetStore())
            {
                // The exact file name is used as the search pattern, so the result holds either
                // that name or nothing.
                String[] fileNames = store.GetFileNames(DATA_STORE_FILE);
                // Create initial IsolatedStorage data file if it does not exist
                if (!fileNames.Contains(DATA_STORE_FILE))
                {
                    SiteLicenseDataSet dataSet = new SiteLicenseDataSet();
                    using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(DATA_STORE_FILE,
                        FileMode.Create, store))
                    {
                        using (StreamWriter writer = new StreamWriter(fileStream))
                        {
                            dataSet.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                        }
                    }
                }
            }
        }

        // This method should be called only when the dataset is corrupted, its content is going to be lost
        // Fix for CR #24949
        public static void ReloadDataSet()
        {
            // Initializes empty site licens db
            using (IsolatedStorageFile store = GetStore())
            {
                SiteLicenseDataSet dataSet = new SiteLicenseDataSet();
                // Truncate requires the file to exist. It replaces the content with an empty data
                // set; the data set held in memory is left as it is.
                using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(DATA_STORE_FILE,
                    FileMode.Truncate, store))
                {
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        dataSet.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                    }
                }
            }
        }

        /// <summary>
        /// This method saves the current data to the data store
        /// </summary>
        public void Save()
        {
            using (IsolatedStorageFile store = GetStore())
            {
                // Create truncates the existing file before the new content is written.
                using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(DATA_STORE_FILE,
                        FileMode.Create, store))
                {
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        _dataSet.WriteXml(writer);
                    }
                }
            }
        }

        /// <summary>
        /// This method loads the data from the data store
        /// </summary>
        /// <returns></returns>
        private SiteLicenseDataSet Load()
        {
            SiteLicenseDataSet dataSet = new SiteLicenseDataSet();
            using (IsolatedStorageFile store = GetStore())
            {
                using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(DATA_STORE_FILE,
                    FileMode.OpenOrCreate, store))
                {
                    using (StreamReader reader = new StreamReader(fileStream))
                    {
                        dataSet.ReadXml(reader);
                    }
                }
            }
            return dataSet;
        }

        private static IsolatedStorageFile GetStore()
        {
            // Machine and assembly scope: the same store is used by every user running this
            // assembly, and Logger opens the same one.
            return IsolatedStorageFile.GetStore(IsolatedStorageScope.Machine | IsolatedStorageScope.Assembly, null, null);
        }
    }
}
