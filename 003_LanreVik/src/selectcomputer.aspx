<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="selectcomputer.aspx.cs" Inherits="LanreVik.selectcomputer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Select computer</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptBlock ID="rsb1" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    if (window.radWindow) return window.radWindow;
                    if (window.frameElement && window.frameElement.radWindow) return window.frameElement.radWindow;
                    return null;
                }
            </script>
        </telerik:RadScriptBlock>
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        <asp:Label ID="lbHeader" runat="server" /><br />
        <telerik:RadListBox ID="rlbComputers" runat="server" Rows="10" Width="300px" /><br />
        <asp:Label ID="lblError" runat="server" ForeColor="Red" /><br />
        <asp:Button ID="btnOK" runat="server" Text="OK" OnClick="btnOK_Click" />
        <input type="button" value="Cancel" onclick="GetRadWindow().close();" />
    </form>
</body>
</html>
