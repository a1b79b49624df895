<%@ Page Title="Account Lockout" Language="C#" MasterPageFile="~/Main.Master" AutoEventWireup="true" CodeBehind="AccountLockout.aspx.cs" Inherits="LanreVik.accountlockout" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMainContent" runat="server">
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            // OnClientClose of the master's computer picker: the chosen machine goes back to
            // RadAjaxManager1_AjaxRequest as the argument; a cancelled picker returns nothing.
            function OnSelectComputerClose(sender, args) {
                var machine = args.get_argument();
                if (machine)
                    document.getElementById("<%= RadAjaxManager1.ClientID %>").ajaxRequest(machine);
            }
        </script>
    </telerik:RadScriptBlock>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <asp:HiddenField ID="hidFirstLoad" runat="server" />
    <table id="tabContent" runat="server" width="100%">
        <tr>
            <td>
                <telerik:RadToolBar ID="rtpActions" runat="server" OnButtonClick="rtpActions_ButtonClick">
                    <Items>
                        <telerik:RadToolBarButton Text="Refresh" Value="RefreshLockoutReport" />
                        <telerik:RadToolBarButton Text="Unlock" Value="Unlock" />
                    </Items>
                </telerik:RadToolBar>
            </td>
            <td align="right">
                <telerik:RadToolBar ID="rtbGenerateTime" runat="server">
                    <Items>
                        <telerik:RadToolBarItem><ItemTemplate>Locked-out accounts</ItemTemplate></telerik:RadToolBarItem>
                        <telerik:RadToolBarItem><ItemTemplate><asp:Label ID="lblGenerated" runat="server" /></ItemTemplate></telerik:RadToolBarItem>
                    </Items>
                </telerik:RadToolBar>
            </td>
        </tr>
        <tr>
            <td colspan="2">
                <telerik:RadGrid ID="rgLockedAccounts" runat="server" AllowMultiRowSelection="true" ShowFooter="true"
                    OnNeedDataSource="rgLockedAccounts_NeedDataSource" OnItemCommand="rgLockedAccounts_ItemCommand" OnItemCreated="rgLockedAccounts_ItemCreated">
                    <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
                    <MasterTableView AutoGenerateColumns="true" NoMasterRecordsText="No account is locked out.">
                        <Columns>
                            <telerik:GridButtonColumn CommandName="Analyze" Text="Analyze" />
                            <telerik:GridBoundColumn DataField="Lockout Time" UniqueName="TimeColumn" />
                            <telerik:GridBoundColumn DataField="lID" UniqueName="lID" Visible="false" />
                        </Columns>
                        <NestedViewTemplate>
                            <asp:Panel ID="tabContentChildAnalyzer" runat="server">
                                <telerik:RadTabStrip ID="rtsParent" runat="server">
                                    <Tabs><telerik:RadTab Text="Possible Lockout Sources" Selected="true" /></Tabs>
                                </telerik:RadTabStrip>
                                <asp:Panel ID="tabPossibleLockoutSource" runat="server">
                                    <telerik:RadGrid ID="rgChild1" runat="server" OnNeedDataSource="rgChild1_NeedDataSource" />
                                </asp:Panel>
                                <telerik:RadTabStrip ID="rtsChild" runat="server">
                                    <Tabs><telerik:RadTab Text="Last Updated Failures" Selected="true" /></Tabs>
                                </telerik:RadTabStrip>
                                <asp:Panel ID="tabLockedLogonFailures" runat="server">
                                    <telerik:RadGrid ID="rgChild2" runat="server" OnNeedDataSource="rgChild2_NeedDataSource" />
                                </asp:Panel>
                            </asp:Panel>
                        </NestedViewTemplate>
                    </MasterTableView>
                </telerik:RadGrid>
            </td>
        </tr>
    </table>
</asp:Content>
