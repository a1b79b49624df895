/*
 * Shows the locked-out accounts of the domain stored in session, and lets the user analyse one
 * account or unlock several at once. Refresh requests reload the account table into session, and
 * the master grid binds from it. Analyze runs the lockout analyzer. If the analyzer finishes, its
 * results go into per-user session tables that the two nested child grids bind from. If further
 * machines must be checked, the state is parked in session and a select-computer dialog opens.
 * That dialog later posts the chosen machine back through the AJAX request handler, which
 * completes the analysis and re-expands the same row. Unlocking passes the selected account names
 * to a result window through session.
 */
using System;
using System.Data;
using System.Collections.Generic;
using ElreVan.Utilities;
using ElreVanAccountLockoutAnalyzerInterface;
using Telerik.Web.UI;
using System.Web.Services;
using System.Security;
using GalneTro;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace LanreVik
{
    /// <summary>
    /// Page code behind the locked accounts view; each request gets a fresh instance, so anything
    /// needed across requests is kept in Session rather than in fields.
    /// </summary>
    public class accountlockout : BasePage
    {
        #region member declarations

        // On load assign selected domain to string member
        public string selectedScopedomainName = string.Empty;
        /// <summary>
        /// Account being analysed in this request. Only ItemCommand or the AJAX handler sets it;
        /// the child grid handlers and UpdateChildTables read it, and it stays empty on any other
        /// postback.
        /// </summary>
        private string userName = string.Empty;
        /// <summary>
        /// Row index restored from session in the AJAX handler; -1 means no row is waiting to be
        /// re-expanded.
        /// </summary>
        private int analyzingItemIndex = -1;
        /// <summary>
        /// Both license flags stay false unless the session holds a value, so a missing entry makes
        /// the page behave as unlicensed and not trial.
        /// </summary>
        private bool isValidLicense;
        private bool isTrialLicense;

        /// <summary>
        /// Controls declared in the page markup and assigned by ID when the page is built.
        /// </summary>
        protected RadAjaxManager RadAjaxManager1;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected RadFormDecorator RadFormDecorator1;
        protected HtmlTable tabContent;
        protected RadToolBar rtbGenerateTime;
        protected HiddenField hidFirstLoad;
        protected RadToolBar rtpActions;
        protected RadGrid rgLockedAccounts;
        protected RadScriptBlock RadScriptBlock1;

        #endregion

        /// <summary>
        /// Typed access to the master page, so its tab selection, window manager and dialog flags
        /// can be used without casting each time.
        /// </summary>
        public new Main Master
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Main)base.Master; }
        }

        #region event handlers

        /// <summary>
        /// performs the following actions:
        /// (1) Fetch the selected domain name frmo session
        /// (2) Perform initial activities on page load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Page_Load(object sender, EventArgs e)
        {
            // Entry and exit tracing is written only when the debug constant is on; every handler
            // here follows the same pattern.
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Fetch selected domain value from session.
            if (Session[GalneTro.Constants.SessionSelectedScopeDomainName] != null)
                selectedScopedomainName = Session[GalneTro.Constants.SessionSelectedScopeDomainName].ToString();

            // Cleared on every request and set again only on the first GET, so the marker reaches
            // the client only in the first response.
            hidFirstLoad.Value = string.Empty;
            if (!Page.IsPostBack)
            {
                // Highlights this page's tab in the master page navigation.
                Master.SetSelectedTab = 2;
                
                hidFirstLoad.Value = GalneTro.Constants.MarkFirstLoad;
                // Starts each new visit with an empty account table, so the grid shows no rows
                // until a refresh loads real data.
                Session[CommonVariableConstants.LockedAccountsTable] = new DataTable();
                // Drops any account left over from an earlier analysis that never completed.
                Session[GalneTro.Constants.SessionLockedAccountUsername] = string.Empty;
            }
            // Registers the toolbar and the grid as AJAX initiators that update the master's
            // window manager, so dialogs requested in their handlers open in the partial response.
            RadAjaxManager1.AjaxSettings.AddAjaxSetting(rtpActions, Master.WindowManager);
            RadAjaxManager1.AjaxSettings.AddAjaxSetting(rgLockedAccounts, Master.WindowManager);
            // Boolean.Parse throws unless the stored text is "True" or "False" (case-insensitive).
            if (Session[GalneTro.Constants.SessionIsValidLicense] != null)
                isValidLicense = Boolean.Parse(Session[GalneTro.Constants.SessionIsValidLicense].ToString());
            if (Session[GalneTro.Constants.SessionIsTrialLicense] != null)
                isTrialLicense = Boolean.Parse(Session[GalneTro.Constants.SessionIsTrialLicense].ToString());
            
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        /// <summary>
        /// Actions Performed:
        /// (1) Stores user name based on exising infromation on the grid
        /// (2) Binds the stored possible sources table, or hides the tab when none is stored
        /// </summary>
        /// <param name="sender">RadGrid object which refers to the child gridview that we are acccessing</param>
        /// <param name="e">Event argument(no specific use in current case).</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgChild1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // The sender is the nested child grid itself, not rgLockedAccounts.
            RadGrid parentGrid = (RadGrid)sender;//child1GridView is refrred as sender parameter
            string tempUserName = string.Empty;
           
            // Retreive username from gridview 
            if (string.IsNullOrEmpty(userName))
            {
                if (parentGrid.MasterTableView.GetItems(GridItemType.Item).Length > 0)
                {
                    // Any row is enough, because UpdateChildTables writes the same user name into
                    // every row of the table. If the child grid has no rows yet, the name stays
                    // empty and nothing is bound.
                    GridDataItem dataItem = (GridDataItem)parentGrid.MasterTableView.GetItems(GridItemType.Item)[0];
                    tempUserName = System.Web.HttpUtility.HtmlDecode(dataItem[CommonVariableConstants.UserName].Text);
                }
            }
            else
            {
                tempUserName = userName;
            }

            if (!string.IsNullOrEmpty(tempUserName))
            {
                // Session keys are the user name plus a suffix, so each analysed account keeps its
                // own table.
                if (Session[tempUserName + GalneTro.Constants.PossibleSourcesTable] != null)
                {
                    DataTable dataTable = (DataTable)Session[tempUserName + GalneTro.Constants.PossibleSourcesTable];

                    // An empty table is not bound, and the grid keeps no data source for this
                    // request.
                    if (0 < dataTable.Rows.Count)
                        parentGrid.DataSource = dataTable;
                }
                else
                {
                    //disable corresponding tab strip
                    Control ctrl = parentGrid.NamingContainer.FindControl(GalneTro.Constants.ParentTabStrip);
                    // No stored table means the account was never analysed, so the tab for this
                    // result is hidden instead of showing an empty grid.
                    RadTabStrip tabStrip = (RadTabStrip)ctrl;//Get tabStrip
                    RadTab tab = tabStrip.FindTabByText(GalneTro.Constants.PossibleLockoutSource);
                    tab.Visible = false;
                }
            }
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        /// <summary>
        /// Actions Performed:
        /// (1) Stores user name based on exising infromation on the grid
        /// (2) Binds the stored logon failures table, or hides the tab when none is stored
        /// </summary>
        /// <param name="sender">RadGrid object which refers to the child gridview that we are acccessing</param>
        /// <param name="e">Event argument(no specific use in current case).</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgChild2_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Same lookup as rgChild1_NeedDataSource, but for the logon failure table and its tab.
            RadGrid parentGrid = (RadGrid)sender;//child2GridView is refrred as sender parameter
            // Retreive username from gridview 
            string tempUserName = string.Empty;

            if (string.IsNullOrEmpty(userName))
            {
                if (parentGrid.MasterTableView.GetItems(GridItemType.Item).Length > 0)
                {
                    GridDataItem dataItem = (GridDataItem)parentGrid.MasterTableView.GetItems(GridItemType.Item)[0];
                    tempUserName = System.Web.HttpUtility.HtmlDecode(dataItem[CommonVariableConstants.UserName].Text);
                }
            }
            else
            {
                tempUserName = userName;
            }

            if (!string.IsNullOrEmpty(tempUserName))
            {
                // The table holds at least one row after any analysis, because UpdateChildTables
                // adds a placeholder row when there are no failures.
                if (Session[tempUserName + GalneTro.Constants.LastNFailuresTable] != null)
                {
                    DataTable dataTable = (DataTable)Session[tempUserName + GalneTro.Constants.LastNFailuresTable];
                    if (0 < dataTable.Rows.Count)
                        parentGrid.DataSource = dataTable;
                }
                else
                {
                    //disable corresponding tab strip
                    Control ctrl = parentGrid.NamingContainer.FindControl(GalneTro.Constants.ChildTabStrip);
                    RadTabStrip tabStrip = (RadTabStrip)ctrl;//Get tabStrip
                    RadTab tab = tabStrip.FindTabByText(GalneTro.Constants.LastUpdatedFailures);
                    tab.Visible = false;
                }                
            }
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        /// <summary>
        /// performs the follwoing actions,
        /// (1) Stores user name based on exising infromation on the grid
        /// (2) Starts analyzer, or asks for a computer when further machines must be checked
        /// (3) Store other imptant information persistanly
        /// (4) Set the visibility of child grid and expand or collapse current grid
        /// (5) refreshes the grids
        /// </summary>
        /// <param name="sender">refers to rgLockedAccounts</param>
        /// <param name="e">provides use with item command like updation, delete etc</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgLockedAccounts_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // Analyze runs the analyzer for the row's account and either shows results inline
                // or asks for a machine.
                if (e.CommandName.Equals(GalneTro.Constants.Analyze))
                {
                    userName = System.Web.HttpUtility.HtmlDecode(item[CommonVariableConstants.UserName].Text);
                    // The row ID must be numeric text; long.Parse throws otherwise.
                    long itemID = long.Parse(System.Web.HttpUtility.HtmlDecode(item[CommonVariableConstants.ID].Text));//get row ID
                    
                    //var that determines enabling of child datagrids
                    bool isAnalyzedSuccessfully = AnalyzerThreadWork(userName, itemID);
                    // Stored even on failure, so the AJAX handler can re-expand this row after the
                    // user picks a machine.
                    Session[GalneTro.Constants.SessionAnalyzingItemIndex] = item.ItemIndex;
                    
                    // False covers both an analyzer error and a pending machine check. Only a
                    // pending machine check opens the select-computer dialog.
                    if (isAnalyzedSuccessfully)
                    {
                        //expand datagrid
                        item.Expanded = true;
                        // The row is expanded first, then both child grids are rebound so their
                        // NeedDataSource handlers read the fresh session tables for userName.
                        item.ChildItem.FindControl("tabContentChildAnalyzer").Visible = true; //make child visible
                        RadGrid child1GridView = (RadGrid)((Control)item.ChildItem).FindControl("tabPossibleLockoutSource").FindControl("rgChild1"); //rebind child 1
                        child1GridView.Rebind();
                        RadGrid child2GridView = (RadGrid)((Control)item.ChildItem).FindControl("tabLockedLogonFailures").FindControl("rgChild2"); //rebind child 2
                        child2GridView.Rebind();
                    }
                    else if (Session[GalneTro.Constants.SessionLockedAccountUsername] != null)
                        Master.ShowSelectComputerWindow = true;
                }
                else if (GalneTro.Constants.Expand == e.CommandName)//if command is Expand
                {
                    // When an expanded row is collapsed, its child grids are rebound for the row's
                    // account before the row closes. When a collapsed row is expanded, only the
                    // flag changes, and ItemCreated then shows the nested view.
                    if (e.Item.Expanded)//collapse grid
                    {
                        userName = System.Web.HttpUtility.HtmlDecode(item[CommonVariableConstants.UserName].Text);
                        RadGrid child1GridView = (RadGrid)((Control)item.ChildItem).FindControl("tabPossibleLockoutSource").FindControl("rgChild1");
                        child1GridView.Rebind();
                        RadGrid child2GridView = (RadGrid)((Control)item.ChildItem).FindControl("tabLockedLogonFailures").FindControl("rgChild2");
                        child2GridView.Rebind();
                        ((Control)item.ChildItem).FindControl("tabContentChildAnalyzer").Visible = true;
                        e.Item.Expanded = false;
                    }
                    else//Expand grid
                    {
                        e.Item.Expanded = true;
                    }
                }
            }

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }


        /// <summary>
        /// Binds valid data to data grid.
        /// </summary>
        /// <param name="sender">Grid Object</param>
        /// <param name="e">Event arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgLockedAccounts_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Binds whatever table the session holds; this is the empty table from first load
            // until UpdateReport stores fetched data.
            rgLockedAccounts.DataSource = Session[CommonVariableConstants.LockedAccountsTable];

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgLockedAccounts_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // The flags are read from session here as well, so the row rules below use the current
            // session values whenever items are created.
            if (Session[GalneTro.Constants.SessionIsValidLicense] != null)
                isValidLicense = Boolean.Parse(Session[GalneTro.Constants.SessionIsValidLicense].ToString());
            if (Session[GalneTro.Constants.SessionIsTrialLicense] != null)
                isTrialLicense = Boolean.Parse(Session[GalneTro.Constants.SessionIsTrialLicense].ToString());

            // The nested analyzer view is visible only under an expanded parent row, which keeps
            // collapsed rows from rendering their child grids.
            if (e.Item is GridNestedViewItem) //Set parent row expanded to make sure child grids are visible
                e.Item.FindControl("tabContentChildAnalyzer").Visible = ((GridNestedViewItem)e.Item).ParentItem.Expanded;

            else if (e.Item is GridDataItem && !isValidLicense)
                e.Item.Enabled = (e.Item.ItemIndex == 0 && rgLockedAccounts.MasterTableView.PagingManager.CurrentPageIndex == 0) ? true : false;

            else if (e.Item is GridFooterItem && isTrialLicense)
            {
                // For trial licenses, the footer's time cell is stretched across every footer cell
                // and replaced with the centred trial notice.
                GridFooterItem footerItem = (GridFooterItem)e.Item;
                footerItem["TimeColumn"].ColumnSpan = footerItem.Cells.Count;
                footerItem["TimeColumn"].HorizontalAlign = HorizontalAlign.Center;
                footerItem["TimeColumn"].Text = Resources.Strings.TrialNotifyMsg;
            }
            
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        /// <summary>
        /// performs the follwoing actions,
        /// (1) refreshes the lockout report when the refresh button is clicked
        /// (2) otherwise collects the selected accounts and shows the unlock window
        /// </summary>
        /// <param name="sender">refers to rtpActions</param>
        /// <param name="e">provides the clicked toolbar item</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rtpActions_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Any toolbar button other than refresh is treated as the unlock action.
            if (((ControlItem)e.Item).Value.Equals(GalneTro.Constants.RefreshLockoutReport))
            {
                UpdateReport();
            }
            else
            {
                List<string> multiseltdUsers = new List<string>();
                string tempUserName = string.Empty;
                // The service unlocks by locked item ID (the row's lID), so only that is collected;
                // selected rows with an empty one are skipped.
                foreach (GridItem item in rgLockedAccounts.SelectedItems)
                {
                    if (item is GridDataItem)
                    {
                        GridDataItem dataItem = (GridDataItem)item;
                        string userName = System.Web.HttpUtility.HtmlDecode(dataItem[CommonVariableConstants.UserName].Text);//fetching the username
                        tempUserName = System.Web.HttpUtility.HtmlDecode(dataItem[CommonVariableConstants.ID].Text); //fetching the locked item ID
                        if (!string.IsNullOrEmpty(tempUserName))
                            multiseltdUsers.Add(tempUserName);
                    }
                }
                // The list is always written, even when empty, but the unlock window opens only
                // when it has at least one name.
                Session[CommonVariableConstants.UnlockUsers] = multiseltdUsers;
                Master.ShowUnlockResultWindow = (multiseltdUsers.Count > 0) ? true : false;
            }

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }
        
        /// <summary>
        /// performs the follwoing actions,
        /// (1) refreshes the report when a refresh is requested
        /// (2) otherwise takes the machine name or client name selected in the dialog
        /// (3) attempt is done for that particular client name or machine name
        /// </summary>
        /// <param name="sender">Ajax Manager</param>
        /// <param name="e">provides event parameters that can be accessed for further logic</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // An argument with the refresh prefix reloads the report. Any other non-empty argument
            // is the machine name chosen in the select-computer dialog.
            if (e.Argument.StartsWith(GalneTro.Constants.Refresh))
                UpdateReport();

            else
            {
                string clientName = e.Argument; //Get Client name from dialog
                // The item ID is read only while the user name that AnalyzerThreadWork stored with
                // it is pending, so no analysis left behind by an error or a finished check is used.
                if (!string.IsNullOrEmpty(clientName) && !string.IsNullOrEmpty(Session[GalneTro.Constants.SessionLockedAccountUsername] as string))
                {
                    long itemID = (long)Session[GalneTro.Constants.SessionLockedAccountItemID];
                    PossibleLockoutSources possibleLockoutSrc = new PossibleLockoutSources();
                    string errorMessage = string.Empty;
                    
                    // Asks the analyzer to finish the investigation against the chosen machine for
                    // the same locked item.
                    List<LogonFailureDetail> failureDetailsTable = LockoutLogonFailureGenerator.GetInformationForLockedUserInThisMachine(selectedScopedomainName, itemID, clientName, out errorMessage, out possibleLockoutSrc);
                    //Error thrown by the analyzer
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // The user name and row index are read and removed from session, so a
                        // later request cannot reuse them.
                        if (Session[GalneTro.Constants.SessionLockedAccountUsername] != null)
                        {
                            userName = Session[GalneTro.Constants.SessionLockedAccountUsername].ToString();
                            Session[GalneTro.Constants.SessionLockedAccountUsername] = null;
                        }
                        if (Session[GalneTro.Constants.SessionAnalyzingItemIndex] != null)
                        {
                            analyzingItemIndex = int.Parse(Session[GalneTro.Constants.SessionAnalyzingItemIndex].ToString());
                            Session[GalneTro.Constants.SessionAnalyzingItemIndex] = null;
                        }
                        // Results are applied only when both values were restored, which ties this
                        // reply to a pending Analyze.
                        if (!string.IsNullOrEmpty(userName) && -1 != analyzingItemIndex)
                        {
                            // Failures found in the first pass are merged in, except those that
                            // Contains already finds in the new list.
                            if (Session[GalneTro.Constants.SessionAdditionalFailureInformation] != null)
                            {
                                List<LogonFailureDetail> additionalData = (List<LogonFailureDetail>)Session[GalneTro.Constants.SessionAdditionalFailureInformation];
                                foreach (LogonFailureDetail eachData in additionalData)
                                    if (!failureDetailsTable.Contains(eachData))
                                        failureDetailsTable.Add(eachData);
                            }
                            // The tables are written under the restored userName, the same keys
                            // the child grids read.
                            UpdateChildTables(possibleLockoutSrc, failureDetailsTable);
                            //Update grids
                            rgLockedAccounts.Rebind();
                            GridDataItem item = rgLockedAccounts.Items[analyzingItemIndex];
                            item.Expanded = true;
                            item.ChildItem.FindControl("tabContentChildAnalyzer").Visible = true;
                            RadGrid child1GridView = (RadGrid)((Control)item.ChildItem).FindControl("tabPossibleLockoutSource").FindControl("rgChild1");
                            child1GridView.Rebind();
                            RadGrid child2GridView = (RadGrid)((Control)item.ChildItem).FindControl("tabLockedLogonFailures").FindControl("rgChild2");
                            child2GridView.Rebind();
                        }
                    }
                    // Inform to the User about the Error that occured during analysis
                    else
                        RadAjaxManager1.Alert(errorMessage);
                }
            }

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fetches the table of locked out accounts for the selected domain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetLockedoutAccountsTable()
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            string errorMessage = string.Empty;
            // The error message from this fetch is shown to the user; only the table is returned.
            DataTable dataTable = LockoutLogonFailureGenerator.GetLockedLockedAccountsTable(selectedScopedomainName, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
                RadAjaxManager1.Alert(errorMessage);

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit(dataTable != null ? dataTable.Rows.Count : 0);

            return dataTable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetPossibleSourcesTable(string userName)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            DataTable dataTable = null;
            
            // Creates the table on first use with three untyped columns and stores it in session,
            // so later calls for the same user return that same instance.
            if (Session[userName + GalneTro.Constants.PossibleSourcesTable] == null)
            {
                dataTable = new DataTable();
                dataTable.Columns.Add(CommonVariableConstants.UserName);
                dataTable.Columns.Add(CommonVariableConstants.Source);
                dataTable.Columns.Add(CommonVariableConstants.Reason);
                Session[userName + GalneTro.Constants.PossibleSourcesTable] = dataTable;
            }
            else
                dataTable = (DataTable)Session[userName + GalneTro.Constants.PossibleSourcesTable];

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit(dataTable.Rows.Count);

            return dataTable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetLastNFailuresTable(string userName)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            DataTable dataTable = null;
            // Same lazy creation as GetPossibleSourcesTable, but with four columns for failure
            // time, source or target machine and reason.
            if (Session[userName + GalneTro.Constants.LastNFailuresTable] == null)
            {
                dataTable = new DataTable();
                dataTable.Columns.Add(CommonVariableConstants.UserName);
                dataTable.Columns.Add(CommonVariableConstants.FailureTime);
                dataTable.Columns.Add(CommonVariableConstants.SourceTargetMachine);
                dataTable.Columns.Add(CommonVariableConstants.Reason);
                Session[userName + GalneTro.Constants.LastNFailuresTable] = dataTable;
            }
            else
                dataTable = (DataTable)Session[userName + GalneTro.Constants.LastNFailuresTable];

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit(dataTable.Rows.Count);

            return dataTable;
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AnalyzerThreadWork(string userName, long lockedItemId)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace(userName);

            string errorMessage;
            bool isAnalyzedSuccessfully = false;
            PossibleLockoutSources possibleLockoutSrc = new PossibleLockoutSources();
            List<string> DCOrClientMachines = new List<string>();

            // The first analysis pass also reports machines that still need checking, through
            // DCOrClientMachines.
            List<LogonFailureDetail> failureDetailsTable = LockoutLogonFailureGenerator.GetInformationForLockedUser(selectedScopedomainName, lockedItemId, out errorMessage, out possibleLockoutSrc, out DCOrClientMachines);

            if (string.IsNullOrEmpty(errorMessage))
            {
                // A non-empty machine list parks the item ID, user name and any partial failures
                // in session for the AJAX handler, and returns false without touching the child
                // tables.
                if (DCOrClientMachines.Count != 0)
                {
                    Session[GalneTro.Constants.SessionDCOrClientMachineNames] = DCOrClientMachines;
                    Session[GalneTro.Constants.SessionLockedAccountItemID] = lockedItemId;
                    Session[GalneTro.Constants.SessionLockedAccountUsername] = userName;
                    Session[GalneTro.Constants.SessionAdditionalFailureInformation] = (0 < failureDetailsTable.Count) ? failureDetailsTable : null;
                }
                else
                {
                    // With no machines left to check, the analysis is complete and the results are
                    // written straight into the session tables.
                    isAnalyzedSuccessfully = true;
                    UpdateChildTables(possibleLockoutSrc, failureDetailsTable);
                }
            }
            else
            {
                Session[GalneTro.Constants.SessionLockedAccountUsername] = null;
                RadAjaxManager1.Alert(errorMessage);
            }

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit(isAnalyzedSuccessfully);
            return isAnalyzedSuccessfully;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateReport()
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Each refresh replaces the session table with newly fetched data, which
            // rgLockedAccounts_NeedDataSource then binds.
            Session[CommonVariableConstants.LockedAccountsTable] = GetLockedoutAccountsTable();
            // The generated-time label sits inside the second toolbar item, at index 1.
            Label lblGenerated = (Label)rtbGenerateTime.Items[1].FindControl(CommonVariableConstants.GeneratedTime);
            // The stamp uses the server's local time, in the current culture's default format.
            lblGenerated.Text = string.Format(GalneTro.Constants.TimeStamp, DateTime.Now.ToString());

            //Update grid
            rgLockedAccounts.Rebind();

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateChildTables(PossibleLockoutSources possibleLockoutSources, List<LogonFailureDetail> failureDetailsList)
        {
            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            //create DataTable to possible sources and Reason
            string targetMachine = string.Empty;
            string source = string.Empty;
            string reason = string.Empty;

            // When no sources object is supplied, neither child table is changed.
            if (possibleLockoutSources != null)
            {
                DataTable dataTable = GetPossibleSourcesTable(userName);

                Tracer.Log("Got PossibleSourcesTable " + userName);

                // Rows are cleared so that a repeated analysis replaces the earlier results
                // instead of appending to them.
                dataTable.Rows.Clear();

                //possible lockout sources
                if (!string.IsNullOrEmpty(possibleLockoutSources.targetHostName))
                    targetMachine = possibleLockoutSources.targetHostName;
                else
                    targetMachine = "the target machine";

                // Each dictionary entry becomes one row, with its reasons joined by ";". For
                // example, key "K" with reasons ["a","b"] and host "PC1" gives source "K PC1 = "
                // and reason "a;b". An empty reason list gives "None".
                foreach (KeyValuePair<string, List<string>> value in possibleLockoutSources.dictPossibleLockoutSources)
                {
                    reason = string.Join(";", value.Value.ToArray());
                    source = value.Key;

                    // targetMachine is never empty at this point, so the " machine = " suffix is
                    // always appended.
                    if (!string.IsNullOrEmpty(targetMachine))
                        source = source + " " + targetMachine + " = ";

                    if (!string.IsNullOrEmpty(reason))
                    {
                        object[] row = { userName, source, reason };
                        dataTable.Rows.Add(row);
                    }
                    else
                    {
                        object[] row = { userName, source, "None" };
                        dataTable.Rows.Add(row);
                    }
                }

                //remotely disconnected login sessions
                source = CommonVariableConstants.RemotelyDisconnectedLoginSession;
                // The disconnected-session row is always added, with "None" when the analyzer
                // returned no message.
                reason = possibleLockoutSources.disConnectedSessionmessage;

                if (!string.IsNullOrEmpty(targetMachine))
                    source = source + " " + targetMachine + " = ";

                if (!string.IsNullOrEmpty(reason))
                {
                    object[] row = { userName, source, reason };
                    dataTable.Rows.Add(row);
                }
                else
                {
                    object[] row = { userName, source, "None" };
                    dataTable.Rows.Add(row);
                }

                Session[userName + GalneTro.Constants.PossibleSourcesTable] = dataTable; //Set child1 data

                // Logon failure details
                DataTable dataTable2 = GetLastNFailuresTable(userName);
                if (0 < failureDetailsList.Count)
                {
                    // Sorted newest first by comparing y with x. For example, a failure at 10:05
                    // comes before one at 09:00.
                    failureDetailsList.Sort((x, y) => DateTime.Compare(y.failureTime, x.failureTime));

                    dataTable2.Rows.Clear();
                    Tracer.Log("Got LastNFailuresTable");
                    // Populate failureDetailsTable into LastNFaliures datatable
                    foreach (LogonFailureDetail failureData in failureDetailsList)
                    {
                        // Times are stored as text in the current culture's format, because the
                        // columns are untyped.
                        object[] row = { userName, failureData.failureTime.ToString(), failureData.SourceMachineName, failureData.reason };
                        dataTable2.Rows.Add(row);
                    }
                }
                else
                {
                    // With no failures, a single placeholder row naming the target machine is
                    // stored, so the tab still shows a result.
                    dataTable2.Rows.Clear();
                    object[] row = { userName, "None", targetMachine, "None associated with lock-out" };
                    dataTable2.Rows.Add(row);
                }

                Session[userName + GalneTro.Constants.LastNFailuresTable] = dataTable2; //Set child2 data
            }

            if (GalneTro.Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        #endregion
    }
}
