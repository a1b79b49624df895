<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="browseADobjects.aspx.cs" Inherits="LanreVik.browseADobjects" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Add administrators</title>
    <telerik:RadScriptBlock ID="rsb1" runat="server">
        <script type="text/javascript">
            function GetRadWindow() { return window.frameElement ? window.frameElement.radWindow : null; }
            function OpenSearch() {
                var key = document.getElementById("<%= txtSearchkey.ClientID %>").value;
                window.open("searchedResult.aspx?key=" + encodeURIComponent(key), "searchedResult", "width=700,height=400");
            }
        </script>
    </telerik:RadScriptBlock>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
        <asp:Panel ID="panelSearchAdobject" runat="server">
            <asp:Label ID="lblSelectSearchtype" runat="server" Text="Find the users by" />
            <asp:RadioButtonList ID="radioSearchOption" runat="server" RepeatDirection="Horizontal" AutoPostBack="true">
                <asp:ListItem Text="Search" Selected="True" />
                <asp:ListItem Text="Browse the directory" />
            </asp:RadioButtonList>
            <asp:Panel ID="pnlObjectPicker" runat="server">
                <asp:Panel ID="pnlSearch" runat="server">
                    <telerik:RadTextBox ID="txtSearchkey" runat="server" />
                    <asp:ImageButton ID="imagebtnSearch" runat="server" ImageUrl="~/Images/search.png" AlternateText="Search"
                        OnClientClick="OpenSearch();" OnClick="imagebtnSearch_Click" />
                    <asp:Label ID="lblSearchResult" runat="server" Text="Users found:" />
                    <telerik:RadGrid ID="radGridSearchResults" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true">
                        <MasterTableView>
                            <Columns>
                                <telerik:GridClientSelectColumn />
                                <telerik:GridBoundColumn DataField="ObjectName" HeaderText="Name" />
                                <telerik:GridBoundColumn DataField="ObjectClass" HeaderText="Class" />
                                <telerik:GridBoundColumn DataField="ObjectGUID" HeaderText="GUID" />
                                <telerik:GridBoundColumn DataField="SourceDC" HeaderText="Domain controller" />
                                <telerik:GridBoundColumn DataField="oDN" HeaderText="Distinguished name" />
                            </Columns>
                        </MasterTableView>
                    </telerik:RadGrid>
                </asp:Panel>
                <asp:Panel ID="pnlTreeview" runat="server">
                    <telerik:RadTreeView ID="radADTree" runat="server" CheckBoxes="true" OnNodeExpand="radADTree_NodeExpand" />
                </asp:Panel>
            </asp:Panel>
            <asp:Label ID="lblSelectInfo" runat="server" Text="Select the users to add as administrators and click OK." /><br />
            <asp:Label ID="lblError" runat="server" ForeColor="Red" /><br />
            <asp:Button ID="btnOK" runat="server" Text="OK" OnClick="btnOK_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel" UseSubmitBehavior="false" OnClientClick="var w = GetRadWindow(); if (w) w.close(); else window.close(); return false;" />
        </asp:Panel>
    </form>
</body>
</html>
