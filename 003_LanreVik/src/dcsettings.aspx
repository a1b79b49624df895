<%@ Page Language="C#" MasterPageFile="~/Admin.master" AutoEventWireup="true" CodeBehind="dcsettings.aspx.cs" Inherits="LanreVik.dcsettings" %>
<asp:Content ID="cDCs" ContentPlaceHolderID="cphAdminContent" runat="server">
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <asp:Label ID="lblResult" runat="server" />
    <table>
        <tr><th>Available DCs</th><th></th><th>Not to use DCs</th></tr>
        <tr>
            <td><telerik:RadListBox ID="rlbAvailableDCs" runat="server" SelectionMode="Multiple" AutoPostBack="true" /></td>
            <td>
                <asp:Button ID="btnRight" runat="server" Text="&gt;&gt;" OnClick="btnRight_Click" /><br />
                <asp:Button ID="btnLeft" runat="server" Text="&lt;&lt;" OnClick="btnLeft_Click" />
            </td>
            <td><telerik:RadListBox ID="rlbDCsNotToUse" runat="server" SelectionMode="Multiple" AutoPostBack="true" /></td>
        </tr>
    </table>
    <asp:Button ID="btnTest" runat="server" Text="Test" OnClick="btnTest_Click" />
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Content>
