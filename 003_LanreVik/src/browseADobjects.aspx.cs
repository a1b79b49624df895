/*
 * Lets an administrator choose directory users, either from a search results grid or from a
 * directory tree that loads on demand, and submits them as monitored admins within the licensed
 * quota. The first load builds the tree root from the remote event analyzer and binds an empty
 * grid. Each node expansion fetches that node's children as semicolon-separated records. An AJAX
 * request merges search rows kept in session into the grid. The radio choice decides both which
 * panel is shown and which source GetSelectedUsers reads. The OK handler rejects selections that
 * are empty, already added or over quota, calls AddAdmin, and closes the hosting window by script
 * on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using Telerik.Web.UI;
using ElreVanAccountLockoutAnalyzerInterface;

using System.Data;
using System.Drawing;
using System.Security.Cryptography;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class browseADobjects : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            /****************   Method History   ***************
             * Methodname: Page_Load
             * Description: Event handler for page load.
             ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            // The root node and the empty grid are built only on the first request, so
            // InitializeTreeview adds its root node once.
            if (!IsPostBack)
            {
                InitializeTreeview();
                radGridSearchResults.DataSource = new DataTable();
                radGridSearchResults.DataBind();
            }

            // Panel visibility is reapplied on every request: index 0 means search and any other
            // index means tree. GetSelectedUsers makes the same test, so the selection it reads
            // always comes from the visible panel.
            if (radioSearchOption.SelectedIndex == 0)
            {
                pnlSearch.Style.Add(HtmlTextWriterStyle.Display, "block");
                pnlTreeview.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            else
            {
                pnlSearch.Style.Add(HtmlTextWriterStyle.Display, "none");
                pnlTreeview.Style.Add(HtmlTextWriterStyle.Display, "block");
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void radADTree_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            /****************   Method History   ***************
           * Methodname: radADTree_NodeExpand
           * Description: This event raise when the expand collapse happens in the AD treeview. 
           * In this method creats the treenode with the child node based on the parent object guid
           ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            string tag = "organizationalUnit,container,user";
            IEventAnalyzerInterface eventAnalizer = RemotingClient.GetInstance().GetEventAnalyzer();
            // Each record is split into at least five semicolon-separated fields, used below as
            // class, GUID, description, name and display name. A record with fewer fields makes the
            // indexing throw IndexOutOfRangeException.
            List<string> childObjectString = eventAnalizer.GetChildObjectsDetails(e.Node.Value.ToString(), tag);
            foreach (string strChildObj in childObjectString)
            {

                string[] ObjDetails = strChildObj.Split(';');
                // The node shows field 3 (the name) as its text and keeps field 1 (the GUID) as its
                // Value. That Value is what a later expansion passes to GetChildObjectsDetails and
                // what GetSelectedUsers returns when the node is checked.
                RadTreeNode child = new RadTreeNode(ObjDetails[3], ObjDetails[1]);
                child.ToolTip = "Object Class : " + ObjDetails[0] + "\n" +
                                       "Object Name : " + ObjDetails[3] + "\n" +
                                       "Object GUID : " + ObjDetails[1] + "\n" +
                                       "Description : " + ObjDetails[2] + "\n" +
                                       "Display Name: " + ObjDetails[4];
               
                // Only objects whose class field equals User, ignoring case, get an icon and a
                // checkbox, so CheckedNodes can hold only user nodes. For example, class "user"
                // gives ~/images/user.gif.
                if (ObjDetails[0].Equals("User", StringComparison.InvariantCultureIgnoreCase))
                {
                    child.ImageUrl = "~/images/" + ObjDetails[0] + ".gif";
                    child.Checkable = true;
                }
                else
                    child.Checkable = false;
                // Every child, users included, expands by server callback, so expanding any of
                // them calls radADTree_NodeExpand again with that child's Value.
                child.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                child.Nodes.Add(new RadTreeNode());
                e.Node.Nodes.Add(child);
            }

            //After expand the tree set up the visibility for the object picker tab tab panel to main screen 
            pnlSearch.Style.Add(HtmlTextWriterStyle.Display, "none");
            pnlTreeview.Style.Add(HtmlTextWriterStyle.Display, "block");
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        private void InitializeTreeview()
        {
            /****************   Method History   ***************
            * Methodname: InitializeTreeview
            * Description: Create new treeview based on the frst node.
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            IEventAnalyzerInterface eventAnalizer = RemotingClient.GetInstance().GetEventAnalyzer();
            // The root record uses the same five-field layout as child records, and its icon name
            // comes from its class field.
            string rootScopedetail = eventAnalizer.GetRootScopeDetails();
            string[] scopedetail = rootScopedetail.Split(';');
            RadTreeNode RootNode = new RadTreeNode(scopedetail[3], scopedetail[1]);
            RootNode.ImageUrl = "~/images/" + scopedetail[0] + ".gif";
            RootNode.ToolTip = "Object Class : " + scopedetail[0] + "\n" +
                                       "Object Name : " + scopedetail[3] + "\n" +
                                       "Object GUID : " + scopedetail[1] + "\n" +
                                       "Description : " + scopedetail[2] + "\n" +
                                       "Display Name: " + scopedetail[4];
            RootNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
            // The root can't be checked, so it never shows up in CheckedNodes; its children arrive
            // only through radADTree_NodeExpand.
            RootNode.Checkable = false;
            radADTree.Nodes.Add(RootNode);

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void imagebtnSearch_Click(object sender, ImageClickEventArgs e)
        {
            /****************   Method History   ***************
            * Methodname: imagebtnSearch_Click
            * Description: Show the search panel and hide the treeview panel.
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            pnlSearch.Style.Add(HtmlTextWriterStyle.Display, "block");
            pnlTreeview.Style.Add(HtmlTextWriterStyle.Display, "none");
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        private void LoadColumns(DataTable dataTable)
        {
            /****************   Method History   ***************
             * Methodname: LoadColumns
             * Description: Load the grid columns.
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            dataTable.Columns.Add("ObjectName");
            dataTable.Columns.Add("ObjectGUID");
            dataTable.Columns.Add("ObjectClass");
            dataTable.Columns.Add("SourceDC");
            dataTable.Columns.Add("oDN");
            // With ObjectGUID as primary key, Merge in RadAjaxManager1_AjaxRequest matches rows by
            // GUID instead of duplicating them, and adding two rows with the same GUID to this
            // table throws ConstraintException.
            dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns["ObjectGUID"] };
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        private string EmptyGridMessage(string message)
        {
            /****************   Method History   ***************
           * Methodname: EmptyGridMessage
           * Description: Build the message shown when no object is found in the grid.
           ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            // Example: EmptyGridMessage("user") returns "<p>No user found in this AD scope.</p>",
            // which is HTML markup.
            string noUserTemplete = "<p>No {0} found in this AD scope.</p>";
            noUserTemplete = string.Format(noUserTemplete, message);
            if (Constants.IsDebugEnabled) Tracer.LogExit(noUserTemplete);
            return noUserTemplete;
        }

        public DataTable GetRowsFromGrid()
        {
            /****************   Method History   ***************
            * Methodname: GetRowsFromGrid()
            * Description: Convert the datamember in the UI to datatable. 
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            DataTable dataTable = new DataTable();
            LoadColumns(dataTable);

            //convert datagrid to datatable
            foreach (GridDataItem item in radGridSearchResults.Items)
                if (item.ItemType == GridItemType.Item || item.ItemType == GridItemType.AlternatingItem)
                    if (item is GridDataItem)
                    {
                        GridDataItem dataItem = (GridDataItem)item;
                        // Values are collected in LoadColumns' column order. Each is read from the
                        // grid cell of the same unique name and HTML-decoded, and a missing cell
                        // becomes an empty string so later values stay aligned with their columns.
                        List<string> dataRow = new List<string>();
                        foreach (DataColumn dc in dataTable.Columns)
                        {
                            TableCell tCell = dataItem[dc.ColumnName];
                            if (tCell != null)
                                dataRow.Add(HttpUtility.HtmlDecode(dataItem[dc.ColumnName].Text));
                            else
                                dataRow.Add(string.Empty);
                        }
                        //convert list to array and add to rows.
                        dataTable.Rows.Add(dataRow.ToArray());
                    }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
            return dataTable;
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            /****************   Method History   ***************
             * Methodname: RadAjaxManager1_AjaxRequest
             * Description: Client notification event handler in the browseADobject.
             * We are using this event handler to merge the datatable while scroll down the grid
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (e.Argument.Equals("MergeSearchResult"))
            {
                // Session["AdSearch"] holds the rows picked in searchedResult.aspx.
                DataTable dtSearch = (DataTable)Session["AdSearch"];
                DataTable dtVisibleRows = GetRowsFromGrid();
                // preserveChanges true keeps the grid's current values for matching GUIDs, and
                // MissingSchemaAction.Add brings in any extra columns. Example: grid rows A and B
                // merged with session rows B and C gives A, B and C.
                dtVisibleRows.Merge(dtSearch, true, MissingSchemaAction.Add);
                radGridSearchResults.DataSource = dtVisibleRows;
                radGridSearchResults.DataBind();
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            /****************   Method History   ***************
             * Methodname: btnOK_Click
             * Description: Click event on OK button. 
             * In this method the selected admin object will be added to the application configuration
             ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            IEventAnalyzerInterface eventAnalizer = RemotingClient.GetInstance().GetEventAnalyzer();
            LicenseSettings LicDetails = LicenseSettings.GetClassFromXmlString(eventAnalizer.GetRegisteredLicense());
            List<string> lstSelectedAdmins = GetSelectedUsers();
            //Get the intersection of selected admin and the added admin.
            List<string> lstAddedAdmins = LicDetails.dictAddedAdmins.Keys.ToArray().Intersect(lstSelectedAdmins).ToList();
            // The checks run in order: empty selection, then any GUID already added, then quota.
            // AddAdmin is called only when all three pass.
            if (lstSelectedAdmins.Count == 0)
                lblError.Text = "Please select atleast one user";
            else if (lstAddedAdmins.Count > 0)
            {
                List<string> lstDuplicateAdmins = new List<string>();
                foreach (string dupAdmin in lstAddedAdmins)
                {
                    // Each duplicate GUID is resolved to a record whose third field is shown as
                    // its name. Records with an empty third field are skipped, and if none remain
                    // a generic message is shown instead.
                    string[] userinfo = eventAnalizer.GetUserDetailsFromGuid(dupAdmin).Split(';');
                    if (!string.IsNullOrEmpty(userinfo[2]))
                        lstDuplicateAdmins.Add(userinfo[2]);
                }
                if (lstDuplicateAdmins.Count > 0)
                    lblError.Text = string.Format("{0} is already added.<br> Please select another user", string.Join(", ", lstDuplicateAdmins.ToArray()));
                else
                    lblError.Text = "Please select any other user to add";
            }
            else if(!LicDetails.IsUnlimitedAdminCount && lstSelectedAdmins.Count > LicDetails.NoOfAdminCount)
                lblError.Text = string.Format(@"You are ready to exceed your Admin account quota({0})! Please select up to {0} Admin accounts 
                                                to be added for monitoring, otherwise the addAdmin action will fail.", LicDetails.NoOfAdminCount);
            else
            {
                Dictionary<string, bool> dictSelectedAdmins = new Dictionary<string, bool>();
                int count = 0;
                foreach (string admin in lstSelectedAdmins)
                {
                    // Only the first selected user gets true, and only when no admin was added
                    // before. Example: no existing admins and selection [A, B] gives {A: true, B:
                    // false}; with any existing admin, both are false.
                    if (LicDetails.dictAddedAdmins.Count == 0 && count == 0)
                        dictSelectedAdmins.Add(admin, true);
                    else
                        dictSelectedAdmins.Add(admin, false);
                    count++;
                }
                string errorMessage = string.Empty;
                // The label shows errorMessage whether or not AddAdmin succeeds. On success the
                // label colour is also reset and the hosting window is closed.
                if (eventAnalizer.AddAdmin(dictSelectedAdmins, out errorMessage))
                {
                    lblError.ForeColor = Color.Empty;
                    RadAjaxManager1.ResponseScripts.Add("GetRadWindow().close();");
                }
                lblError.Text = errorMessage;
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        private List<string> GetSelectedUsers()
        {
            /****************   Method History   ***************
            * Methodname: GetSelectedUsers()
            * Description: Get the user from the search result or object picker tab
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            List<string> lstSelectedAdmins = new List<string>();
            // In search mode the HTML-decoded ObjectGUID cell of each selected row is read; in
            // tree mode the Value of each checked node. An empty list is what btnOK_Click reports
            // as no selection.
            if (radioSearchOption.SelectedIndex == 0)
            {
                foreach (GridDataItem dataItem in radGridSearchResults.SelectedItems)
                    if (dataItem.ItemType == GridItemType.Item || dataItem.ItemType == GridItemType.AlternatingItem)
                        if (dataItem is GridDataItem)
                        {
                            TableCell tCell = dataItem["ObjectGUID"];
                            if (tCell != null)
                                lstSelectedAdmins.Add(HttpUtility.HtmlDecode(tCell.Text));
                        }
            }
            else
            {
                foreach (RadTreeNode node in radADTree.CheckedNodes)
                    lstSelectedAdmins.Add(node.Value);
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit(lstSelectedAdmins.Count);
            return lstSelectedAdmins;
        }

    }
}
