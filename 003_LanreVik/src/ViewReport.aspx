<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewReport.aspx.cs" Inherits="LanreVik.ViewReport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>View report</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        <telerik:RadAjaxManager ID="ramViewReport" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="ralpViewReport" runat="server" />
        <asp:Label ID="lblEnterQuery" runat="server" Text="Enter the query:" AssociatedControlID="tbQuery" /><br />
        <asp:TextBox ID="tbQuery" runat="server" TextMode="MultiLine" Rows="5" Columns="80" /><br />
        <asp:Button ID="btnGenerateReport" runat="server" Text="Generate Report" OnClick="btnGenerateReport_Click" />
        <telerik:RadGrid ID="rgViewReport" runat="server" AllowPaging="true" PageSize="20" OnNeedDataSource="rgViewReport_NeedDataSource" OnGridExporting="rgViewReport_GridExporting">
            <MasterTableView AutoGenerateColumns="true" CommandItemDisplay="Top">
                <CommandItemSettings ShowExportToCsvButton="true" ShowExportToExcelButton="true" ShowExportToWordButton="true" ShowExportToPdfButton="true" />
            </MasterTableView>
        </telerik:RadGrid>
    </form>
</body>
</html>
