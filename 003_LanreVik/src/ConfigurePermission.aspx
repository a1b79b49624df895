<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ConfigurePermission.aspx.cs" Inherits="LanreVik.ConfigurePermission" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Configure permission</title>
    <telerik:RadScriptBlock ID="rsb1" runat="server">
        <script type="text/javascript">
            function GetRadWindow() { return window.frameElement ? window.frameElement.radWindow : null; }
        </script>
    </telerik:RadScriptBlock>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:Label ID="lbHeader" runat="server" Text="Permissions of the scope account" Font-Bold="true" /><br />
            <asp:Label ID="lbuserinfo" runat="server" /><br />
            <asp:Label ID="lbEvLogPer" runat="server" Text="Results of the permission tests:" />
            <telerik:RadGrid ID="rgTestResult" runat="server" AutoGenerateColumns="false">
                <MasterTableView>
                    <Columns>
                        <telerik:GridBoundColumn DataField="Tests" HeaderText="Test" />
                        <telerik:GridBoundColumn DataField="Result" HeaderText="Result" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
            <asp:Label ID="lbAdminUserAccountMsg" runat="server" Text="Enter an administrator account that may grant the event log permission:" />
            <table>
                <tr id="trUserCredential" runat="server">
                    <td><asp:Label ID="lbusername" runat="server" Text="User name" AssociatedControlID="tbAdminName" /></td>
                    <td><asp:TextBox ID="tbAdminName" runat="server" /></td>
                    <td><asp:Label ID="lbadminpwd" runat="server" Text="Password" AssociatedControlID="tbAdminPwd" /></td>
                    <td><asp:TextBox ID="tbAdminPwd" runat="server" TextMode="Password" /></td>
                </tr>
            </table>
            <asp:Button ID="btOK" runat="server" Text="OK" OnClick="btOK_Click" />
            <asp:Label ID="lbErrorInfo" runat="server" ForeColor="Red" style="display:none" />
            <asp:HiddenField ID="hfscopeDetails" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>
