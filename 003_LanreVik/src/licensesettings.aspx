<%@ Page Language="C#" MasterPageFile="~/Main.Master" AutoEventWireup="true" ValidateRequest="false" CodeBehind="licensesettings.aspx.cs" Inherits="LanreVik.licensesettings" %>
<asp:Content ID="cLicense" ContentPlaceHolderID="cphMainContent" runat="server">
    <script type="text/javascript">
        function ShowDialog(sender, width, height, url, mode) { radopen(url + "?Mode=" + mode, null).setSize(width, height); }
    </script>
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadSplitter ID="RadSplitter1" runat="server">
        <telerik:RadPane ID="rPaneContent" runat="server">
            <asp:HiddenField ID="hfDomain" runat="server" />
            <asp:HiddenField ID="hfMachine" runat="server" />
            <telerik:RadPanelBar ID="rpbContent" runat="server">
                <Items>
                    <telerik:RadPanelItem Text="Product licence">
                        <ContentTemplate>
                            <div id="licenseinfo" runat="server">
                                <table id="Table1" runat="server" visible="false">
                                    <tr><td>Computer</td><td><asp:Label ID="lblComputerName" runat="server" /></td></tr>
                                    <tr><td>Domain</td><td><asp:Label ID="lblDomainName" runat="server" /></td></tr>
                                </table>
                                <asp:LinkButton ID="lbtnLicenseChange" runat="server" Text="Change the licence" OnClientClick="document.getElementById('tbLicenseKey').focus(); return false;" />
                            </div>
                            <table id="tblLicNotRegInfo" runat="server" visible="false">
                                <tr><td>No licence is registered: the trial is running.</td></tr>
                            </table>
                            Product key: <asp:TextBox ID="tbLicenseKey" runat="server" ClientIDMode="Static" TextMode="MultiLine" ValidateRequestMode="Disabled" />
                            <asp:Button ID="btnRegisterLicense" runat="server" Text="Register" OnClick="btnRegisterLicense_Click" /><br />
                            <asp:Label ID="lblAdminInfo" runat="server" />
                            <asp:Label ID="lblDisableLicenseInfo" runat="server" />
                        </ContentTemplate>
                    </telerik:RadPanelItem>
                    <telerik:RadPanelItem Text="Upgrade licences">
                        <ContentTemplate>
                            <asp:Label ID="lblDisableUpgradeLicenseInfo" runat="server" />
                            <telerik:RadGrid ID="rgUpgradeLicense" runat="server" AutoGenerateColumns="false" OnItemDataBound="rgSupports_ItemDataBound">
                                <MasterTableView>
                                    <Columns>
                                        <telerik:GridBoundColumn DataField="computerName" HeaderText="Computer" />
                                        <telerik:GridBoundColumn DataField="domainName" HeaderText="Domain" />
                                        <telerik:GridBoundColumn DataField="supportFromDate" HeaderText="Support from" />
                                        <telerik:GridBoundColumn DataField="supportToDate" HeaderText="Support to" />
                                    </Columns>
                                </MasterTableView>
                            </telerik:RadGrid>
                        </ContentTemplate>
                    </telerik:RadPanelItem>
                    <telerik:RadPanelItem Text="Administrators">
                        <ContentTemplate>
                            <asp:Label ID="lblAddAdminErrorMessage" runat="server" />
                            <telerik:RadGrid ID="rgAdmins" runat="server" AutoGenerateColumns="false" ShowFooter="true"
                                OnNeedDataSource="rgAdmins_NeedDataSource" OnItemDataBound="rgAdmins_ItemDataBound">
                                <MasterTableView ShowFooter="true">
                                    <Columns>
                                        <telerik:GridBoundColumn DataField="userName" HeaderText="User name" UniqueName="RowSpan" />
                                        <telerik:GridBoundColumn DataField="loginName" HeaderText="Login name" />
                                        <telerik:GridTemplateColumn HeaderText="Root">
                                            <ItemTemplate>
                                                <asp:RadioButton ID="rbRootAdmin" runat="server" AutoPostBack="true" OnCheckedChanged="rbRootAdmin_CheckedChanged"
                                                    UserGuid='<%# Eval("guid") %>' Checked='<%# Boolean.Parse(Eval("isRoot").ToString()) %>' />
                                            </ItemTemplate>
                                        </telerik:GridTemplateColumn>
                                        <telerik:GridTemplateColumn HeaderText="Delete">
                                            <ItemTemplate>
                                                <asp:ImageButton ID="imgBtnDelete" runat="server" ImageUrl="~/Images/delete.png" AlternateText="Delete"
                                                    OnClick="imgBtnDelete_Click" CommandArgument='<%# Eval("guid") %>' />
                                            </ItemTemplate>
                                        </telerik:GridTemplateColumn>
                                    </Columns>
                                </MasterTableView>
                            </telerik:RadGrid>
                        </ContentTemplate>
                    </telerik:RadPanelItem>
                </Items>
            </telerik:RadPanelBar>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="rspContentHelp" runat="server" />
        <telerik:RadPane ID="rPaneHelp" runat="server" Width="250px">
            <telerik:RadPanelBar ID="RadPanelBar1" runat="server">
                <Items>
                    <telerik:RadPanelItem Text="Help">
                        <ContentTemplate>
                            <%= dicHelpMessages["licensesettings.aspx"] %><%= dicHelpMessages["licenseDetails"] %>
                        </ContentTemplate>
                    </telerik:RadPanelItem>
                </Items>
            </telerik:RadPanelBar>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
