<%@ Page Title="Home" Language="C#" MasterPageFile="~/Main.Master" AutoEventWireup="true" CodeBehind="Home.aspx.cs" Inherits="LanreVik.home" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphMainContent" runat="server">
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            // Values of rcbAuditType's items, in their order.
            var auditTypes = ['Lockout', 'Unlock', 'MailNotifyFailure'];
            // The callback stores the chosen audit type in the session; the postback that follows
            // builds the grid for it and raises the combo's SelectedIndexChanged.
            function AuditTypeChanged(combo) { CallServer(auditTypes[combo.selectedIndex], combo.name); }
            function ReceiveServerDataCallback(result, context) { __doPostBack(context, ''); }
            // The first load asks for the charts and the history of the dates set on the server.
            window.addEventListener('load', function () {
                if (document.getElementById('<%= hidFirstLoad.ClientID %>').value === 'Yes') {
                    RadAjaxManager_ajaxRequest('Rebind');
                }
            });
        </script>
    </telerik:RadScriptBlock>
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <asp:Panel ID="pnlChart" runat="server">
        <asp:HiddenField ID="hidFirstLoad" runat="server" />
        <h3>Logon failures</h3>
        <telerik:RadToolBar ID="rtbChartOptions" runat="server" OnButtonClick="rtbChartOptions_ButtonClick">
            <Items>
                <telerik:RadToolBarButton><ItemTemplate><telerik:RadDatePicker ID="rdpLogFailFrom" runat="server" /></ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton><ItemTemplate>to</ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton><ItemTemplate><telerik:RadDatePicker ID="rdpLogFailTo" runat="server" /></ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton IsSeparator="true" />
                <telerik:RadToolBarButton><ItemTemplate>
                    <telerik:RadComboBox ID="rcbLogFailChartTypes" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Text="Bar" Value="Bar" />
                            <telerik:RadComboBoxItem Text="Line" Value="Line" />
                            <telerik:RadComboBoxItem Text="Area" Value="Area" />
                        </Items>
                    </telerik:RadComboBox>
                </ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton Text="Show" />
            </Items>
        </telerik:RadToolBar>
        <telerik:RadChart ID="rcLogonFailures" runat="server" ChartTitle="Logon failures per day" />
        <h3>Account lockouts</h3>
        <telerik:RadToolBar ID="rtbChartLocks" runat="server" OnButtonClick="rtbChartLocks_ButtonClick">
            <Items>
                <telerik:RadToolBarButton><ItemTemplate><telerik:RadDatePicker ID="rdpLocksFrom" runat="server" /></ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton><ItemTemplate>to</ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton><ItemTemplate><telerik:RadDatePicker ID="rdpLocksTo" runat="server" /></ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton IsSeparator="true" />
                <telerik:RadToolBarButton><ItemTemplate>
                    <telerik:RadComboBox ID="rcbLocksChartTypes" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Text="Bar" Value="Bar" />
                            <telerik:RadComboBoxItem Text="Line" Value="Line" />
                            <telerik:RadComboBoxItem Text="Area" Value="Area" />
                        </Items>
                    </telerik:RadComboBox>
                </ItemTemplate></telerik:RadToolBarButton>
                <telerik:RadToolBarButton Text="Show" />
            </Items>
        </telerik:RadToolBar>
        <telerik:RadChart ID="rcAccountLocks" runat="server" ChartTitle="Account lockouts per day" />
    </asp:Panel>
    <telerik:RadDockZone ID="rdzAudit" runat="server">
        <telerik:RadDock ID="rdAudit" runat="server" Title="Audit history">
            <telerik:RadToolBar ID="rtpActions" runat="server" OnButtonClick="rtpActions_ButtonClick">
                <Items>
                    <telerik:RadToolBarButton><ItemTemplate>From</ItemTemplate></telerik:RadToolBarButton>
                    <telerik:RadToolBarButton><ItemTemplate><telerik:RadDatePicker ID="rdpLogonStart" runat="server" /></ItemTemplate></telerik:RadToolBarButton>
                    <telerik:RadToolBarButton><ItemTemplate>to</ItemTemplate></telerik:RadToolBarButton>
                    <telerik:RadToolBarButton><ItemTemplate><telerik:RadDatePicker ID="rdpLogonEnd" runat="server" /></ItemTemplate></telerik:RadToolBarButton>
                    <telerik:RadToolBarButton><ItemTemplate>
                        <telerik:RadComboBox ID="rcbAuditType" runat="server" onchange="AuditTypeChanged(this)" OnSelectedIndexChanged="rcbAuditType_SelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Text="Lockouts" Value="Lockout" />
                                <telerik:RadComboBoxItem Text="Unlocks" Value="Unlock" />
                                <telerik:RadComboBoxItem Text="Failed mail notifications" Value="MailNotifyFailure" />
                            </Items>
                        </telerik:RadComboBox>
                    </ItemTemplate></telerik:RadToolBarButton>
                    <telerik:RadToolBarButton Text="Show" />
                </Items>
            </telerik:RadToolBar>
            <asp:PlaceHolder ID="phGrid" runat="server" />
        </telerik:RadDock>
    </telerik:RadDockZone>
</asp:Content>
