<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ResetAdminPass.ascx.cs" Inherits="SiteLicenseServer.ResetAdminPass" %>
<asp:Label ID="Label2" runat="server" Text="Reset admin password" Font-Bold="true" />
<br />
<asp:Label ID="Label1" runat="server" Text="Sets the password of user 'admin' back to the default." />
<br />
<asp:Button ID="btnResetPasswd" runat="server" Text="Reset" OnClick="btnResetPasswd_Click" />
<br />
<asp:Label ID="lblError" runat="server" Visible="false" />
