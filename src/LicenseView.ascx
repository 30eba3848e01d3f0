<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LicenseView.ascx.cs" Inherits="SiteLicenseServer.LicenseView" %>
<asp:Label ID="Label4" runat="server" Text="License request:" />
<asp:Button ID="btnRequest" runat="server" Text="Download" OnClick="btnRequest_Click" />
<br />
<asp:Label ID="Label1" runat="server" Text="New license file:" />
<asp:FileUpload ID="licenceFilePath" runat="server" />
<asp:Button ID="btnSet" runat="server" Text="Set" OnClick="btnSet_Click" />
<asp:Label ID="lblResult" runat="server" />
<br />
<asp:Label ID="info" runat="server" Visible="false" />
<br />
<asp:Label ID="Label3" runat="server" Text="Site license" Font-Bold="true" />
<asp:Panel ID="panleLicenseData" runat="server">
    <asp:Table ID="tblSiteInfo" runat="server">
        <asp:TableRow>
            <asp:TableCell>Site ID:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblSiteId" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Servers:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblMaxServersCount" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Scanners:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblMaxScannersCount" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Channels:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblMaxChannelsCount" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Valid to:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblValidTo" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Mode:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblIsOnline" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>License server:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblOnlineUrl" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Dashboard:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblEnableDashboard" runat="server" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell>Data center:</asp:TableCell>
            <asp:TableCell><asp:Label ID="lblEnableDataCenter" runat="server" /></asp:TableCell>
        </asp:TableRow>
    </asp:Table>
</asp:Panel>
<asp:Panel ID="panelNoLicense" runat="server">
    <asp:Label ID="lblLicenseError" runat="server" ForeColor="Red" />
</asp:Panel>
<br />
<asp:Label ID="Label5" runat="server" Text="Servers" Font-Bold="true" />
<asp:Panel ID="panelServer" runat="server">
    <asp:Table ID="tblServers" runat="server" GridLines="Both" />
</asp:Panel>
