<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LogControl.ascx.cs" Inherits="SiteLicenseServer.LogControl" %>
<asp:Label ID="Label1" runat="server" Text="Action log" Font-Bold="true" />
<asp:GridView ID="gridViewLog" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="Date" HeaderText="Date" />
        <asp:BoundField DataField="UserName" HeaderText="User" />
        <asp:BoundField DataField="Message" HeaderText="Message" />
    </Columns>
</asp:GridView>
