<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Users.ascx.cs" Inherits="SiteLicenseServer.Users" %>
<asp:Label ID="Label2" runat="server" Text="Users" Font-Bold="true" />
<asp:Table ID="tblFrame" runat="server">
    <asp:TableRow>
        <asp:TableCell VerticalAlign="Top">
            <asp:ListBox ID="listUsers" runat="server" Rows="10" Width="150px" AutoPostBack="true"
                OnSelectedIndexChanged="listUsers_SelectedIndexChanged" />
        </asp:TableCell>
        <asp:TableCell VerticalAlign="Top">
            <asp:Table ID="tblUserData" runat="server">
                <asp:TableRow>
                    <asp:TableCell><asp:Literal ID="Literal1" runat="server" Text="User name:" /></asp:TableCell>
                    <asp:TableCell>
                        <asp:TextBox ID="txtUserName" runat="server" Enabled="false" />
                        <asp:Label ID="lblUserErr" runat="server" Text="*" ForeColor="Red" />
                    </asp:TableCell>
                </asp:TableRow>
                <asp:TableRow>
                    <asp:TableCell><asp:Literal ID="Literal4" runat="server" Text="Old password:" /></asp:TableCell>
                    <asp:TableCell>
                        <asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" />
                        <asp:Label ID="lblOldPassErr" runat="server" Text="*" ForeColor="Red" />
                    </asp:TableCell>
                </asp:TableRow>
                <asp:TableRow>
                    <asp:TableCell><asp:Literal ID="Literal2" runat="server" Text="Password:" /></asp:TableCell>
                    <asp:TableCell>
                        <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
                        <asp:Label ID="lblPass1Err" runat="server" Text="*" ForeColor="Red" />
                    </asp:TableCell>
                </asp:TableRow>
                <asp:TableRow>
                    <asp:TableCell><asp:Literal ID="Literal3" runat="server" Text="Confirm password:" /></asp:TableCell>
                    <asp:TableCell>
                        <asp:TextBox ID="txtPassword2" runat="server" TextMode="Password" />
                        <asp:Label ID="lblPass2Err" runat="server" Text="*" ForeColor="Red" />
                    </asp:TableCell>
                </asp:TableRow>
                <asp:TableRow>
                    <asp:TableCell ColumnSpan="2">
                        <asp:Button ID="btnChangePasswd" runat="server" Text="Change password" OnClick="btnChangePasswd_Click" />
                        <asp:Button ID="btnCreate" runat="server" Text="Create" Visible="false" OnClick="btnCreate_Click" />
                        <asp:Button ID="btnCancel" runat="server" Text="Cancel" Visible="false" OnClick="btnCancel_Click" />
                    </asp:TableCell>
                </asp:TableRow>
            </asp:Table>
        </asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
        <asp:TableCell ColumnSpan="2">
            <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
            <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
        </asp:TableCell>
    </asp:TableRow>
</asp:Table>
<asp:Label ID="lblError" runat="server" />
