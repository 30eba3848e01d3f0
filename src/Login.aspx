<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="SiteLicenseServer.Login" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Site License Server</title>
</head>
<body>
    <form id="formLogin" runat="server">
        <asp:Image ID="imgLogo" runat="server" AlternateText="Logo" />
        <asp:Label ID="Label2" runat="server" Text="Site License Server" Font-Bold="true" Font-Size="X-Large" />
        <asp:Table ID="Table1" runat="server">
            <asp:TableRow>
                <asp:TableCell>
                    <asp:Login ID="ctrlLogin" runat="server" DisplayRememberMe="false"
                        OnAuthenticate="ctrlLogin_Authenticate" OnLoggedIn="ctrlLogin_LoggedIn" />
                </asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
