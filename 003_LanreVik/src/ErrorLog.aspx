<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorLog.aspx.cs" Inherits="LanreVik.ErrorLog" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Error log</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadToolBar ID="rtb" runat="server" OnButtonClick="rtb_ButtonClick">
            <Items>
                <telerik:RadToolBarButton Text="Excel (XML)" Value="Xls1" />
                <telerik:RadToolBarButton Text="Excel" Value="Xls" />
                <telerik:RadToolBarButton Text="CSV" Value="Csv" />
                <telerik:RadToolBarButton Text="PDF" Value="Pdf" />
                <telerik:RadToolBarButton Text="Word" Value="Doc" />
            </Items>
        </telerik:RadToolBar>
        <telerik:RadGrid ID="rgErrorDetails" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true" OnNeedDataSource="rgErrorDetails_NeedDataSource">
            <MasterTableView AutoGenerateColumns="true" NoMasterRecordsText="The error log is empty.">
                <Columns>
                    <telerik:GridBoundColumn DataField="StackTrace" HeaderText="Stack Trace" />
                </Columns>
            </MasterTableView>
        </telerik:RadGrid>
    </form>
</body>
</html>
