<%@ Page Language="C#" MasterPageFile="~/Admin.master" AutoEventWireup="true" CodeBehind="mailserversettings.aspx.cs" Inherits="LanreVik.mailserversettings" %>
<asp:Content ID="cMail" ContentPlaceHolderID="cphAdminContent" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server" />
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <asp:Panel ID="pblContent" runat="server">
        <asp:Label ID="lblResult" runat="server" />
        <table>
            <tr><td><asp:Label ID="lbMailServer" runat="server" Text="SMTP mail server" AssociatedControlID="tbMailServer" /></td>
                <td><asp:TextBox ID="tbMailServer" runat="server" />
                    <asp:RequiredFieldValidator ID="rfvMailServer" runat="server" ControlToValidate="tbMailServer" ErrorMessage="*" EnableClientScript="false" /></td></tr>
            <tr><td><asp:Label ID="lbPortAddress" runat="server" Text="Port" AssociatedControlID="tbPortAddress" /></td>
                <td><telerik:RadNumericTextBox ID="tbPortAddress" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbTimeOut" runat="server" Text="Time-out" AssociatedControlID="tbTimeOut" /></td>
                <td><telerik:RadNumericTextBox ID="tbTimeOut" runat="server" /> <asp:Label ID="Label2" runat="server" Text="seconds" /></td></tr>
            <tr><td><asp:Label ID="lbUserName" runat="server" Text="User name (mail address)" AssociatedControlID="tbUserName" /></td>
                <td><asp:TextBox ID="tbUserName" runat="server" />
                    <asp:RequiredFieldValidator ID="rfvUser" runat="server" ControlToValidate="tbUserName" ErrorMessage="*" EnableClientScript="false" />
                    <asp:RegularExpressionValidator ID="revUser" runat="server" ControlToValidate="tbUserName" ErrorMessage="Not a mail address" EnableClientScript="false"
                        ValidationExpression="^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z\-\%])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$" /></td></tr>
            <tr><td><asp:Label ID="lbPassword" runat="server" Text="Password" AssociatedControlID="tbPassword" /></td>
                <td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="tbPassword" ErrorMessage="*" EnableClientScript="false" /></td></tr>
            <tr><td></td><td><asp:CheckBox ID="cbUseSSL" runat="server" Text="Use SSL" /></td></tr>
            <tr><td></td><td><asp:CheckBox ID="cbHighPriority" runat="server" Text="High priority" /></td></tr>
            <tr id="rowBtn" runat="server"><td></td>
                <td><asp:Button ID="btnTestSettings" runat="server" Text="Test Mail" OnClick="btnTestSettings_Click" />
                    <asp:Button ID="btnSaveSettings" runat="server" Text="Save" OnClick="btnSaveSettings_Click" /></td></tr>
        </table>
    </asp:Panel>
</asp:Content>
