/*
 * Shows failed sign-ins for the domain held in session over a date range picked on the toolbar,
 * and expands a row into the reason its account was locked out. Page_Load reads the domain and the
 * license flag from session and, on the first request only, sets both pickers to today. The grid's
 * NeedDataSource then calls GetTable, which widens the range to whole days and asks
 * LockoutLogonFailureGenerator for the rows. The toolbar button and the "RefreshTime" Ajax request
 * stamp the time label and rebind. ItemCommand records the clicked row, fetches its reason and
 * keeps it in a session table keyed by log index.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Runtime.CompilerServices;
using Telerik.Web.UI;

using ElreVanAccountLockoutAnalyzerInterface;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    /// <summary>
    /// Logon failure information grid
    /// </summary>
    public partial class logonfailure : BasePage
    {
        /// <summary>
        /// Filled from session on every request; stays empty when the session holds no domain, and
        /// is passed as the scope to both generator calls.
        /// </summary>
        public string selectedScopedomainName = string.Empty;
        /// <summary>
        /// Page fields last one request only, so -1 means no row command has run in this request;
        /// ItemCommand sets it before any detail rebind in the same postback.
        /// </summary>
        private long itemIndex = -1;
        private string userName = string.Empty;
        private string sourceMachineName = string.Empty;

        /// <summary>
        /// Defaults to false, so a session without a "License" entry gets the limited grid.
        /// </summary>
        bool isValidLicense;

        /// <summary>
        /// Occurs when the server control is loaded into the System.Web.UI.Page object.
        /// </summary>
        /// <param name="sender">Sender object where the event orginiated.</param>
        /// <param name="e">The EventArgs object with event parameters</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // Cleared on every request so the hidden field carries "1" only in the response to the
            // first, non-postback request.
            this.hidFirstLoad.Value = string.Empty;

            if (Session[Constants.SessionSelectedScopeDomainName] != null)
            {
                this.selectedScopedomainName = Session[Constants.SessionSelectedScopeDomainName].ToString();
            }

            if (!this.Page.IsPostBack)
            {
                // The pickers are found by toolbar item position, 0 for the from date and 2 for
                // the to date; GetTable uses the same positions, so reordering the toolbar breaks
                // both places.
                RadDatePicker fromDateCtrl = (RadDatePicker)rtpActions.Items[0].FindControl("rdpFromDate");
                fromDateCtrl.SelectedDate = DateTime.Now;

                RadDatePicker toDateCtrl = (RadDatePicker)rtpActions.Items[2].FindControl("rdpToDate");
                toDateCtrl.SelectedDate = DateTime.Now;

                this.Master.SetSelectedTab = 1;
                this.hidFirstLoad.Value = "1";

                //Initial
                Session[SessionKeys.gKeyItemIndexUserNames] = null;
                // Resets the per-row session state on first load; the user-names entry just above
                // is what the detail table binds to in NeedDataSource.
                Session[SessionKeys.gKeyItemIndexSourceMachineNames] = string.Empty;
            }

            if (Session["License"] != null)
            {
                // Boolean.Parse accepts only "True" or "False", in any letter case, and throws
                // FormatException on anything else stored under this key.
                this.isValidLicense = Boolean.Parse(Session["License"].ToString());
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Fills up the logon failure grid with data
        /// </summary>
        /// <param name="sender">Sender object where the event orginiated.</param>
        /// <param name="e">The EventArgs object with event parameters</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgLogonFailures_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // A detail-table request binds from session only when ItemCommand has already set
            // itemIndex in this same request; otherwise control falls to the else branch and
            // reloads the full list.
            if (e.IsFromDetailTable && itemIndex >= 0)
            {
                //DetailTable logs
                this.rgLogonFailures.MasterTableView.DetailTables[0].DataSource = Session[SessionKeys.gKeyItemIndexUserNames];
            }
            else
            {
                string message = string.Empty;
                DataTable dataTable = GetTable(out message);

                // A non-empty message from the generator means an alert is shown and the grid gets
                // no new data source.
                if (string.IsNullOrEmpty(message))
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        //Sort by items indices
                        DataView sortView = new DataView(dataTable);
                        // Rows are ordered by the index column, highest first; an empty table is
                        // bound as it is.
                        sortView.Sort = Constants.ColumnIndex + " desc ";
                        this.rgLogonFailures.DataSource = sortView;

                    }
                    else
                    {
                        this.rgLogonFailures.DataSource = dataTable;
                    }
                }
                else
                {
                    RadAjaxManager1.Alert(message);
                }
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Formats grid values in the logon failure grid.
        /// </summary>
        /// <param name="sender">Sender object where the event orginiated.</param>
        /// <param name="e">The grid item events.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgLogonFailures_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // Without a valid license only top-level data items are limited; items whose
            // hierarchical index contains an underscore keep their state.
            if (e.Item is GridDataItem && !this.isValidLicense && !e.Item.ItemIndexHierarchical.Contains("_"))
            {
                // Enabled only when both the row index and the page index are zero, so just the
                // first row of the first page stays usable; row 3 on page 0 makes the inner test
                // true and its negation disables the row.
                e.Item.Enabled = !(e.Item.ItemIndex != 0 || rgLogonFailures.MasterTableView.PagingManager.CurrentPageIndex != 0);
            }
            else if (e.Item is GridCommandItem && !this.isValidLicense)
            {
                GridCommandItem commandItem = (GridCommandItem)e.Item;
                // The command item must contain a Label with this ID, or the lookup yields null
                // and setting Text throws.
                Label labelLicense = (Label)commandItem.FindControl("lblLicenseMessage");
                labelLicense.Text = HelpMessages.LicenseProductRegister;
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Populate sub grid for the selected grid item.
        /// </summary>
        /// <param name="sender">Sender object where the event orginiated.</param>
        /// <param name="e">The grid command event.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rgLogonFailures_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // Cell texts arrive HTML-encoded, so they are decoded before use; long.Parse
                // throws if the index cell is empty or not a number.
                itemIndex = long.Parse(HttpUtility.HtmlDecode(item[Constants.ColumnIndex].Text));
                userName = HttpUtility.HtmlDecode(item[Constants.ColumnName].Text);
                sourceMachineName = HttpUtility.HtmlDecode(item[Constants.ColumnMachine].Text);


                if (e.CommandName.Equals("NestedView"))
                {
                    //Retrieve sub grid data
                    DataTable logonFailureReasonTable = GetLogonFailureReasonTable();

                    // Finds an existing reason row for this log index; the filter is the log-index
                    // column name, an equals sign and the number, such as "… = 42".
                    DataRow[] dr = logonFailureReasonTable.Select(string.Format("{0} = {1}", Constants.Column_LogIndex, itemIndex));
                    // The reason is fetched on every expand, but it is stored only when no row for
                    // this index exists yet and the generator reported no problem, so the first
                    // good reason per index is the one kept.
                    string reason = this.AnalyzerThreadWork(itemIndex);

                    if (dr.Length == 0 && reason != null)
                    {
                        // Values follow the column order set in GetLogonFailureReasonTable: log
                        // index, user name, reason.
                        logonFailureReasonTable.Rows.Add(new object[] { itemIndex, userName, reason });
                    }

                    // Written back so the reason table is carried to later requests.
                    Session[Constants.Session_NestedReasonDetailTable] = logonFailureReasonTable;

                    item.Expanded = true;
                }
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        #region Button click event and ajax request handle
        /// <summary>
        /// Refreshes display
        /// </summary>
        /// <param name="sender">Sender object where the event orginiated.</param>
        /// <param name="e">The toolbar event argument</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void rtpActions_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            this.rgLogonFailures.Rebind();
            // Item 1 of the time toolbar holds the label; this handler and the Ajax request both
            // write the same blue bold timestamp.
            Label timeCtrl = (Label)rtbGenerateTime.Items[1].FindControl("lblGenerateTime");
            timeCtrl.Text = string.Format("<font color=\"blue\"><strong>{0}</strong></font>", DateTime.Now.ToString());
            this.rgLogonFailures.Rebind();

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Handle the Ajax request for the logonfailure page.
        /// </summary>
        /// <param name="sender">Sender object where the event orginiated.</param>
        /// <param name="e">The Ajax request event argument.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // Any other Ajax argument is ignored.
            if (e.Argument.Equals("RefreshTime"))
            {
                Label labelTime = (Label)rtbGenerateTime.Items[1].FindControl("lblGenerateTime");
                labelTime.Text = string.Format("<font color=\"blue\"><strong>{0}</strong></font>", DateTime.Now.ToString());
                this.rgLogonFailures.Rebind();
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
        #endregion

        #region Private helper functions
        /// <summary>
        /// Gets sub grid data table
        /// </summary>
        /// <returns>The datatable with user name and analyzer message pairs on which current user locked out.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetLogonFailureReasonTable()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            DataTable dataTable = null;

            // Created once per session with three untyped columns and stored at once, so later
            // calls and ItemCommand work on the same instance.
            if (Session[Constants.Session_NestedReasonDetailTable] == null)
            {
                dataTable = new DataTable();
                dataTable.Columns.Add(Constants.Column_LogIndex);
                dataTable.Columns.Add(Constants.Column_UserName);
                dataTable.Columns.Add(Constants.Column_LogonFailureReason);
                Session[Constants.Session_NestedReasonDetailTable] = dataTable;
            }
            else
            {
                dataTable = (DataTable)Session[Constants.Session_NestedReasonDetailTable];
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit(dataTable.Rows.Count);

            return dataTable;
        }

        /// <summary>
        /// Gets logon failed users with corresponding parameters.
        /// </summary>
        ///<param name="message">The information message to be displayed to user.</param> 
        /// <returns>The log on failed user names with corresponding information. </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetTable(out string message)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            DataTable dataTable = new DataTable();

            RadDatePicker fromDateCtrl = (RadDatePicker)rtpActions.Items[0].FindControl("rdpFromDate");
            RadDatePicker toDateCtrl = (RadDatePicker)rtpActions.Items[2].FindControl("rdpToDate");
            // SelectedDate is nullable, and .Value throws InvalidOperationException when a picker
            // is empty, so both pickers must hold a date before the grid binds.
            DateTime fDate = fromDateCtrl.SelectedDate.Value;
            DateTime tDate = toDateCtrl.SelectedDate.Value;
            // The range starts at midnight of the from day.
            DateTime fromDate = new DateTime(fDate.Year, fDate.Month, fDate.Day, 0, 0, 0);
            // Each AddX(-part + max) moves that part to its maximum, so the range always ends at
            // 23:59:59 of the to day; for 14:05:30, AddHours(9) gives hour 23, AddMinutes(54)
            // gives minute 59 and AddSeconds(29) gives second 59.
            DateTime toDate = new DateTime(tDate.Year, tDate.Month, tDate.Day, tDate.AddHours(-tDate.Hour + 23).Hour, tDate.AddMinutes(-tDate.Minute + 59).Minute, tDate.AddSeconds(-tDate.Second + 59).Second);

            message = string.Empty;

            // The generator reports problems through message instead of throwing; GetTable passes
            // it out for NeedDataSource to show.
            dataTable = LockoutLogonFailureGenerator.GetLogonFailureMessages(selectedScopedomainName,
                    fromDate,
                    toDate,
                    ref message);

            if (Constants.IsDebugEnabled) Tracer.LogExit(dataTable.Rows.Count, message);

            return dataTable;
        }

        /// <summary>
        /// Analyzes reason of lockout.
        /// </summary>
        /// <param name="arg">The log index to analyze reason of lockout.</param>
        /// <returns>The reason of lockout message</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string AnalyzerThreadWork(object arg)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // arg must hold a boxed long; unboxing any other type throws InvalidCastException. The
            // generator call runs on this thread, so the reason is ready when the method returns.
            long currentItemIndex = (long)arg;
            string reason = string.Empty;
            string message = string.Empty;

            // A non-empty generator message is shown to the user and null is returned, so no
            // reason is stored for this index.
            reason = LockoutLogonFailureGenerator.GetReasonForLogonFailureMessage(selectedScopedomainName,
                currentItemIndex, ref message);

            if (!string.IsNullOrEmpty(message))
            {
                RadAjaxManager1.Alert(message);
                reason = null;
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit(reason);

            return reason;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Hides Page.Master with a typed view so SetSelectedTab can be set; the cast throws if the
        /// page runs under a master of another type.
        /// </summary>
        public Main Master
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Main)base.Master; }
        }
        #endregion
    }
}
