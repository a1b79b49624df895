<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="searchedResult.aspx.cs" Inherits="LanreVik.searchedResult" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Search results</title>
    <script type="text/javascript">
        function CloseAndRebind() {
            if (window.opener && window.opener.RadAjaxManager_ajaxRequest) window.opener.RadAjaxManager_ajaxRequest("MergeSearchResult");
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
        <telerik:RadGrid ID="radGridSearchResults" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true">
            <MasterTableView>
                <Columns>
                    <telerik:GridClientSelectColumn />
                    <telerik:GridBoundColumn DataField="ObjectName" HeaderText="Name" />
                    <telerik:GridBoundColumn DataField="ObjectClass" HeaderText="Class" />
                    <telerik:GridBoundColumn DataField="ObjectGUID" HeaderText="GUID" />
                </Columns>
            </MasterTableView>
        </telerik:RadGrid>
        <asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" UseSubmitBehavior="false" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
