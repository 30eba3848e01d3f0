<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SiteLicenseServer.Default" %>
<%@ Register TagPrefix="uc" TagName="LicenseView" Src="~/LicenseView.ascx" %>
<%@ Register TagPrefix="uc" TagName="LogControl" Src="~/LogControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="Users" Src="~/Users.ascx" %>
<%@ Register TagPrefix="uc" TagName="ResetAdminPass" Src="~/ResetAdminPass.ascx" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Site License Server</title>
</head>
<body>
    <form id="formFrame" runat="server">
        <asp:Table ID="tblTitle" runat="server" Width="100%">
            <asp:TableRow>
                <asp:TableCell>
                    <asp:Image ID="imgLogo" runat="server" AlternateText="Logo" />
                    <asp:Label ID="Label2" runat="server" Text="Site License Server" Font-Bold="true" Font-Size="X-Large" />
                </asp:TableCell>
                <asp:TableCell HorizontalAlign="Right">
                    <asp:Table ID="tbl" runat="server">
                        <asp:TableRow>
                            <asp:TableCell>
                                <asp:Literal ID="Literal1" runat="server" Text="User: " />
                                <asp:LoginName ID="LoginName1" runat="server" />
                                <asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
                            </asp:TableCell>
                        </asp:TableRow>
                        <asp:TableRow>
                            <asp:TableCell>
                                <asp:Literal ID="Literal2" runat="server" />
                            </asp:TableCell>
                        </asp:TableRow>
                    </asp:Table>
                </asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <asp:Menu ID="menuMain" runat="server" Orientation="Horizontal" OnMenuItemClick="menuMain_MenuItemClick">
            <Items>
                <asp:MenuItem Text="License" Value="0" Selected="true" />
                <asp:MenuItem Text="Log" Value="1" />
                <asp:MenuItem Text="Users" Value="2" />
            </Items>
        </asp:Menu>
        <asp:MultiView ID="multyView" runat="server" ActiveViewIndex="0">
            <asp:View ID="viewLicense" runat="server">
                <uc:LicenseView ID="licenseView" runat="server" />
            </asp:View>
            <asp:View ID="viewLog" runat="server">
                <uc:LogControl ID="LogControl1" runat="server" />
            </asp:View>
            <asp:View ID="viewUsers" runat="server">
                <uc:Users ID="users" runat="server" />
            </asp:View>
            <asp:View ID="viewReset" runat="server">
                <uc:ResetAdminPass ID="resetAdminPass" runat="server" />
            </asp:View>
        </asp:MultiView>
        <br />
        <asp:Label ID="lblCopyright" runat="server" Font-Size="Small" />
    </form>
</body>
</html>
