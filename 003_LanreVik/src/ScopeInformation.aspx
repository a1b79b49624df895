<%@ Page Language="C#" MasterPageFile="~/Admin.master" AutoEventWireup="true" CodeBehind="ScopeInformation.aspx.cs" Inherits="LanreVik.ScopeInformation" %>
<asp:Content ID="cScope" ContentPlaceHolderID="cphAdminContent" runat="server">
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function UpdateScope() { window.RadAjaxManager_ajaxRequest("UpdateScope"); }
        </script>
    </telerik:RadScriptBlock>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <asp:Panel ID="pblContent" runat="server">
        <asp:Label ID="lblResult" runat="server" />
        <table>
            <tr><td><asp:Label ID="lbDomainName" runat="server" Text="Domain name" AssociatedControlID="tbDomainName" /></td>
                <td><asp:TextBox ID="tbDomainName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblDCName" runat="server" Text="Domain controller" AssociatedControlID="tbDCName" /></td>
                <td><asp:TextBox ID="tbDCName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblUserName" runat="server" Text="User name" AssociatedControlID="tbUserName" /></td>
                <td><asp:TextBox ID="tbUserName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblPassword" runat="server" Text="Password" AssociatedControlID="tbPassword" /></td>
                <td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    </asp:Panel>
</asp:Content>
