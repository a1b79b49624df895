<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="unlockresult.aspx.cs" Inherits="LanreVik.unlockresult" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Unlock result</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
        <telerik:RadGrid ID="rgResult" runat="server" OnNeedDataSource="rgResult_NeedDataSource">
            <MasterTableView AutoGenerateColumns="false" NoMasterRecordsText="No account was unlocked.">
                <Columns>
                    <telerik:GridBoundColumn DataField="UserName" HeaderText="User Name" />
                    <telerik:GridBoundColumn DataField="Result" HeaderText="Result" />
                </Columns>
            </MasterTableView>
        </telerik:RadGrid>
    </form>
</body>
</html>
