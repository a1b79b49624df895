<%@ Page Title="Logon Failures" Language="C#" MasterPageFile="~/Main.Master" AutoEventWireup="true" CodeBehind="LogonFailure.aspx.cs" Inherits="LanreVik.logonfailure" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMainContent" runat="server">
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <asp:HiddenField ID="hidFirstLoad" runat="server" />
    <table id="tabContent" runat="server" width="100%">
        <tr>
            <td>
                <telerik:RadToolBar ID="rtpActions" runat="server" OnButtonClick="rtpActions_ButtonClick">
                    <Items>
                        <telerik:RadToolBarItem><ItemTemplate>From <telerik:RadDatePicker ID="rdpFromDate" runat="server" /></ItemTemplate></telerik:RadToolBarItem>
                        <telerik:RadToolBarItem IsSeparator="true" />
                        <telerik:RadToolBarItem><ItemTemplate>To <telerik:RadDatePicker ID="rdpToDate" runat="server" /></ItemTemplate></telerik:RadToolBarItem>
                        <telerik:RadToolBarButton Text="Show" Value="Show" />
                    </Items>
                </telerik:RadToolBar>
            </td>
            <td align="right">
                <telerik:RadToolBar ID="rtbGenerateTime" runat="server">
                    <Items>
                        <telerik:RadToolBarItem><ItemTemplate>Pre-authentication failures</ItemTemplate></telerik:RadToolBarItem>
                        <telerik:RadToolBarItem><ItemTemplate><asp:Label ID="lblGenerateTime" runat="server" /></ItemTemplate></telerik:RadToolBarItem>
                    </Items>
                </telerik:RadToolBar>
            </td>
        </tr>
        <tr>
            <td colspan="2">
                <telerik:RadGrid ID="rgLogonFailures" runat="server" AllowPaging="true" PageSize="20"
                    OnNeedDataSource="rgLogonFailures_NeedDataSource" OnItemDataBound="rgLogonFailures_ItemDataBound" OnItemCommand="rgLogonFailures_ItemCommand">
                    <MasterTableView AutoGenerateColumns="true" CommandItemDisplay="Top" NoMasterRecordsText="No logon failure in this period.">
                        <CommandItemTemplate><asp:Label ID="lblLicenseMessage" runat="server" /></CommandItemTemplate>
                        <Columns>
                            <telerik:GridButtonColumn CommandName="NestedView" Text="Reason" />
                        </Columns>
                        <DetailTables>
                            <telerik:GridTableView AutoGenerateColumns="false" NoMasterRecordsText="No reason found.">
                                <ParentTableRelation MasterKeyField="ItemIndex" DetailKeyField="LogIndex" />
                                <Columns>
                                    <telerik:GridBoundColumn DataField="UserName" HeaderText="User Name" />
                                    <telerik:GridBoundColumn DataField="LogonFailureReason" HeaderText="Reason" />
                                </Columns>
                            </telerik:GridTableView>
                        </DetailTables>
                    </MasterTableView>
                </telerik:RadGrid>
            </td>
        </tr>
    </table>
</asp:Content>
