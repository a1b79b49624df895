/*
 * Code-behind for the dashboard page that draws two daily-count charts and an audit-history grid.
 * OnInit builds the grid on every non-callback request, named after the audit type kept in
 * session. Page_Load fills the date pickers on the first request and registers a client callback
 * function and an AJAX setting. Toolbar clicks and an AJAX "Rebind" request redraw the charts. The
 * grid gets its rows through NeedDataSource on postbacks. Both paths turn the picked dates into
 * whole-day UTC ranges and query the event analyzer returned by RemotingClient. Shared state lives
 * in session: domain name, selected scope, audit type, grid object ID and AJAX control ID.
 */
namespace LanreVik
{
    using GalneTro;
    using ElreVan.Utilities;
    using ElreVanAccountLockoutAnalyzerInterface;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Telerik.Charting;
    using Telerik.Charting.Styles;
    using Telerik.Web.UI;

    /// <summary>
    /// The home.
    /// </summary>
    /// 
    public partial class home : BasePage, ICallbackEventHandler
    {
        /// <summary>
        /// The selectedscope domain name.
        /// </summary>
        public string selectedScopedomainName = string.Empty;

        /// <summary>
        /// Gets Master.
        /// </summary>
        public Main Master
        {
            // The cast throws InvalidCastException if the page runs under a master page that is
            // not Main.
            get { return (Main)base.Master; }
        }

        /// <summary>
        /// Page Loads. All the following steps relate to AJAX (Browse to definition of Telerik.Web.UI.RadAjaxManager
        /// for additional details)
        /// STEP A: Register the client callback script with the ClientScriptManager.
        /// STEP B: Register the ajax setting with the RadAjaxManager instance.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Entry and exit tracing is written only when debugging is enabled in Constants. Every
            // handler below follows the same pattern.
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // The field is cleared on every request and set to "Yes" only on the first,
            // non-postback render, so its value marks the initial page load.
            this.hidFirstLoad.Value = string.Empty;

            // The domain name used by every analyzer query comes from session on each request.
            // When session has none, the field keeps its empty-string default.
            if (Session[Constants.domainname] != null)
            {
                this.selectedScopedomainName = Session[Constants.domainname].ToString();
            }

            if (!this.Page.IsPostBack)
            {
                // Pickers are found by their position in the toolbars, so reordering toolbar items
                // makes FindControl return null and the cast or assignment fail. The grid range
                // starts at today for both ends. Each chart starts at today minus 7 through today,
                // for example from the 3rd to the 10th.
                RadDatePicker rdpLogonStart = (RadDatePicker)this.rtpActions.Items[1].FindControl("rdpLogonStart");
                rdpLogonStart.SelectedDate = DateTime.Now;
                RadDatePicker rdpLogonEnd = (RadDatePicker)this.rtpActions.Items[3].FindControl("rdpLogonEnd");
                rdpLogonEnd.SelectedDate = DateTime.Now;
                RadDatePicker rdpLogFailFrom = (RadDatePicker)this.rtbChartOptions.Items[0].FindControl("rdpLogFailFrom");
                rdpLogFailFrom.SelectedDate = DateTime.Now.AddDays(-7);
                RadDatePicker rdpLogFailTo = (RadDatePicker)this.rtbChartOptions.Items[2].FindControl("rdpLogFailTo");
                rdpLogFailTo.SelectedDate = DateTime.Now;
                RadDatePicker rdpLocksFrom = (RadDatePicker)this.rtbChartLocks.Items[0].FindControl("rdpLocksFrom");
                rdpLocksFrom.SelectedDate = DateTime.Now.AddDays(-7);
                RadDatePicker rdpLocksTo = (RadDatePicker)this.rtbChartLocks.Items[2].FindControl("rdpLocksTo");
                rdpLocksTo.SelectedDate = DateTime.Now;

                this.hidFirstLoad.Value = "Yes";
            }

            // Marks the Lockout tab as selected on the master page on every request.
            this.Master.SetSelectedTab = (int)AuditType.Lockout;

            // The generated client code sends "arg" to RaiseCallbackEvent. It then passes the
            // string from GetCallbackResult to the client function ReceiveServerDataCallback.
            string cbReference = ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerDataCallback", "context");
            // Wraps the reference in a global CallServer(arg, context) function so page script can
            // start the callback.
            string callbackScript = @"function CallServer(arg, context){"
                                    + cbReference
                                    + ";}";

            // The "CallServer" key stops duplicate registration, and true makes the framework add
            // the script tags.
            ClientScript.RegisterClientScriptBlock(this.GetType(),
                                                   "CallServer",
                                                   callbackScript,
                                                   true);

            // register ajax script with manager
            AjaxSetting setting = new AjaxSetting();
            // The AJAX control ID must already be in session. ToString on a missing entry throws
            // NullReferenceException.
            setting.AjaxControlID = Session[Constants.ajaxControlID].ToString();
            AjaxUpdatedControl auc = new AjaxUpdatedControl();
            auc.ControlID = this.rdzAudit.ID;
            setting.UpdatedControls.Add(auc);
            // AJAX requests from that control update only the rdzAudit dock zone.
            this.RadAjaxManager1.AjaxSettings.Add(setting);

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The rad ajax manager 1_ ajax request.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // Only the "Rebind" argument does anything. It redraws the logon-failure chart, then
            // the lockout chart, then reloads the grid data. SelectedDate.Value throws if any
            // picker was cleared.
            if (e.Argument.Equals("Rebind"))
            {
                this.UpdateCharts(
                                  true,
                                  ((RadDatePicker)this.rtbChartOptions.Items[0].FindControl("rdpLogFailFrom")).SelectedDate.Value,
                                  ((RadDatePicker)this.rtbChartOptions.Items[2].FindControl("rdpLogFailTo")).SelectedDate.Value);

                this.UpdateCharts(
                                  false,
                                  ((RadDatePicker)this.rtbChartLocks.Items[0].FindControl("rdpLocksFrom")).SelectedDate.Value,
                                  ((RadDatePicker)this.rtbChartLocks.Items[2].FindControl("rdpLocksTo")).SelectedDate.Value);

                // The grid is found in phGrid by the ID stored in session under gridObjectID.
                // UpdateAuditHistory only assigns its DataSource.
                this.UpdateAuditHistory((RadGrid)this.phGrid.FindControl(Session[Constants.gridObjectID].ToString()));
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The rtb logon fail_ button click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void rtbChartOptions_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // Despite the variable names, these are the logon-failure chart pickers at toolbar
            // positions 0 and 2, not the grid pickers.
            RadDatePicker rdpLogonStart = (RadDatePicker)this.rtbChartOptions.Items[0].FindControl("rdpLogFailFrom");
            RadDatePicker rdpLogonEnd = (RadDatePicker)this.rtbChartOptions.Items[2].FindControl("rdpLogFailTo");

            this.UpdateCharts(true,
                              rdpLogonStart.SelectedDate.Value,
                              rdpLogonEnd.SelectedDate.Value);

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The on init.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnInit(EventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // Callbacks skip grid creation because they only reach RaiseCallbackEvent and
            // GetCallbackResult. Other requests rebuild the grid during Init so it exists before
            // postback events that look it up in phGrid.
            base.OnInit(e);
            if (!this.Page.IsCallback)
            {
                string strAuditType = string.Empty;
                // On the first visit the audit type defaults to Lockout and is saved, so
                // UpdateAuditHistory can later parse it from session.
                if (Session[Constants.selectedAuditType] == null)
                {
                    strAuditType = AuditType.Lockout.ToString();
                    Session[Constants.selectedAuditType] = strAuditType;
                }
                else
                {
                    strAuditType = Session[Constants.selectedAuditType].ToString();
                }

                this.PopulateGridOnPageInit(strAuditType);
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The rcb audit type_ selected index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void rcbAuditType_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Changing the audit type only rebinds the grid, which raises NeedDataSource. The
            // query type is read from session, not from the combo box, so session must already
            // hold the wanted type.
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            ((RadGrid)this.phGrid.FindControl(Session[Constants.gridObjectID].ToString())).Rebind();

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The rtp actions_ button click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void rtpActions_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // A grid toolbar click rebinds the grid so NeedDataSource re-reads the grid date
            // pickers.
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            ((RadGrid)this.phGrid.FindControl(Session[Constants.gridObjectID].ToString())).Rebind();

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The populate grid on page init.
        /// </summary>
        /// <param name="tableName">The full string of the grid to control its type.</param>
        protected void PopulateGridOnPageInit(string tableName)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // The grid ID is the audit-type string passed in. NeedDataSource is attached here
            // because with view state off the grid gets its rows again on each postback.
            RadGrid grid = new RadGrid();

            grid.ID = tableName;
            grid.NeedDataSource += new GridNeedDataSourceEventHandler(this.grid_NeedDataSource);
            grid.Width = Unit.Percentage(99);
            grid.AllowSorting = true;
            grid.EnableViewState = false;
            grid.PagerStyle.Mode = GridPagerMode.NextPrevAndNumeric;
            grid.AllowPaging = true;
            grid.AllowSorting = true;
            grid.AllowFilteringByColumn = true;
            grid.ClientSettings.Scrolling.AllowScroll = true;
            grid.ClientSettings.Scrolling.UseStaticHeaders = true;
            grid.GroupingSettings.CaseSensitive = false;
                 // Sorting is handled by the grid itself instead of by any data source control.
                 grid.MasterTableView.OverrideDataSourceControlSorting = true;
            grid.MasterTableView.Width = Unit.Percentage(100);
            // Columns are generated from the bound data, so the column set follows whichever
            // history table the audit type selects.
            grid.MasterTableView.AutoGenerateColumns = true;
            grid.MasterTableView.EnableColumnsViewState = false;
            grid.MasterTableView.SortExpressions.Clear();

            //// And then, add it to the page's controls:
            this.phGrid.Controls.Add(grid);

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The grid_ need data source.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void grid_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // On the first GET no data source is assigned, so the grid shows no rows until a
            // postback supplies one.
            if (this.Page.IsPostBack)
            {
                this.UpdateAuditHistory((RadGrid)sender);
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The update history grid.
        /// </summary>
        /// <param name="grid">The grid.</param>
        private void UpdateAuditHistory(RadGrid grid)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // With no scope in session nothing is assigned, and the grid stays without a data
            // source.
            if (Session[Constants.selectedScope] != null)
            {
                // selected start date and end denote the dates chosen by the user
                RadDatePicker rdpLogonStart = (RadDatePicker)this.rtpActions.Items[1].FindControl("rdpLogonStart");
                RadDatePicker rdpLogonEnd = (RadDatePicker)this.rtpActions.Items[3].FindControl("rdpLogonEnd");
                // Value throws InvalidOperationException when a picker has no date.
                DateTime selectedStaredatetime = rdpLogonStart.SelectedDate.Value;
                DateTime selectedEnddatetime = rdpLogonEnd.SelectedDate.Value;

                // below two lines get the start(00:00:00) and end (23:59:59) time for the dates selected
                // and  the ToUniversalTime() converts the local time to universal time.
                DateTime startTime = new DateTime(selectedStaredatetime.Year, selectedStaredatetime.Month, selectedStaredatetime.Day, 0, 0, 0).ToUniversalTime();
                // Each component expression always gives 23, 59 and 59. For example, 14:05:30 plus
                // 9 hours gives hour 23, plus 54 minutes gives minute 59, plus 29 seconds gives
                // second 59. The range therefore ends at 23:59:59 local time on the chosen day
                // before the UTC conversion.
                DateTime endTime = new DateTime(selectedEnddatetime.Year,
                                       selectedEnddatetime.Month,
                                       selectedEnddatetime.Day,
                                       selectedEnddatetime.AddHours(-selectedEnddatetime.Hour + 23).Hour,
                                       selectedEnddatetime.AddMinutes(-selectedEnddatetime.Minute + 59).Minute,
                                       selectedEnddatetime.AddSeconds(-selectedEnddatetime.Second + 59).Second).ToUniversalTime();

                // The analyzer is fetched through the RemotingClient singleton, and each query
                // below returns the table bound to the grid.
                IEventAnalyzerInterface ea = RemotingClient.GetInstance().GetEventAnalyzer();
                // The case-insensitive parse throws ArgumentException for an unknown name. A valid
                // type without a case here leaves DataSource unchanged.
                switch ((AuditType)Enum.Parse(typeof(AuditType), Session[Constants.selectedAuditType].ToString(), true))
                {
                    case AuditType.Lockout:
                            grid.DataSource = ea.GettingAccountLockoutHistoryTable(
                                this.selectedScopedomainName,
                                startTime,
                                endTime);
                        break;
                    case AuditType.Unlock:
                        grid.DataSource = ea.GettingAccountUnlockHistoryTable(
                                this.selectedScopedomainName,
                                startTime,
                                endTime);
                        break;
                    // Mail-notification failures are queried by time range only, without the
                    // domain name.
                    case AuditType.MailNotifyFailure:
                        grid.DataSource = ea.GetMailNotifyFailureTable(
                                startTime,
                                endTime);
                        break;
                }
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The update chart.
        /// </summary>
        /// <param name="updateLogonFails">Whether the logon failures chart or the account locks chart is updated.</param>
        /// <param name="from">The from.</param>
        /// <param name="to">The to.</param>
        private void UpdateCharts(bool updateLogonFails, DateTime from, DateTime to)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // Both charts share these bounds. Unlike the grid range, they stay on the picked days:
            // the service keys each bar by the date of its bound.
            IEventAnalyzerInterface ea = RemotingClient.GetInstance().GetEventAnalyzer();
            // below two lines get the start(00:00:00) and end (23:59:59) time for the dates selected
            DateTime startTime = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
            DateTime endTime = new DateTime(to.Year,
                                       to.Month,
                                       to.Day,
                                       to.AddHours(-to.Hour + 23).Hour,
                                       to.AddMinutes(-to.Minute + 59).Minute,
                                       to.AddSeconds(-to.Second + 59).Second);

            Dictionary<DateTime, int> dicHistory = null;
            if (updateLogonFails)
            {
                // The chart type is parsed case-insensitively from the combo box's SelectedValue.
                // The value must name a ChartSeriesType member, or Enum.Parse throws.
                ChartSeriesType chartType = (ChartSeriesType)Enum.Parse(typeof(ChartSeriesType),
                                                                        ((RadComboBox)(this.rtbChartOptions.Items[4]).FindControl("rcbLogFailChartTypes")).SelectedValue,
                                                                        true);
                // Returns one count per date key for the domain and range, and InitRadChart plots
                // these counts.
                dicHistory = ea.GetLogonFailuresCountWithDate(
                                this.selectedScopedomainName,
                                startTime,
                                endTime);
                this.InitRadChart(dicHistory, this.rcLogonFailures, "Logon Failed", chartType);
            }
            else
            {
                ChartSeriesType chartType = (ChartSeriesType)Enum.Parse(typeof(ChartSeriesType),
                                                                        ((RadComboBox)(this.rtbChartLocks.Items[4]).FindControl("rcbLocksChartTypes")).SelectedValue,
                                                                        true);
                // Same shape as the logon-failure query, but it counts locked accounts per date.
                dicHistory = ea.GetLockedAccountsCountsWithDates(
                                this.selectedScopedomainName,
                                startTime,
                                endTime);
                this.InitRadChart(dicHistory, this.rcAccountLocks, "Account Locks", chartType);
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The rtb charts buttons_ button click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void rtbChartLocks_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            RadDatePicker rdpLocksFrom = (RadDatePicker)this.rtbChartLocks.Items[0].FindControl("rdpLocksFrom");
            RadDatePicker rdpLocksTo = (RadDatePicker)this.rtbChartLocks.Items[2].FindControl("rdpLocksTo");

            // Only the lockout chart is redrawn, using the range from toolbar positions 0 and 2.
            this.UpdateCharts(false, rdpLocksFrom.SelectedDate.Value, rdpLocksTo.SelectedDate.Value);

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// The init rad chart.
        /// </summary>
        /// <param name="dicHistory">The dic history.</param>
        /// <param name="radChart">The rad chart.</param>
        /// <param name="chartSeriesName">The chart series name.</param>
        /// <param name="chartType">The chart type.</param>
        private void InitRadChart(Dictionary<DateTime, int> dicHistory,
                                  RadChart radChart,
                                  string chartSeriesName,
                                  ChartSeriesType chartType)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // clear the chart
            radChart.Chart.Series.Clear();

            // set the font properties
            radChart.PlotArea.XAxis.Appearance.TextAppearance.TextProperties.Font = new Font("Arial", 10);
            // The X-axis label font and colour are set again on each redraw, because the chart is
            // rebuilt here every time.
            radChart.PlotArea.XAxis.Appearance.TextAppearance.TextProperties.Color = Color.CornflowerBlue;

            // clear the axis
            radChart.PlotArea.XAxis.AutoScale = false;
            // Auto-scale is off and the axis is emptied, so X-axis items come only from the
            // dictionary entries added below.
            radChart.PlotArea.XAxis.Clear();

            ChartSeries series = new ChartSeries();
            series.Type = chartType;

            // The series is attached before points are added, and each point lands in this one
            // series.
            radChart.AddChartSeries(series);

            // One point is added per dictionary entry, in the dictionary's enumeration order. An
            // empty dictionary leaves an empty series.
            foreach (KeyValuePair<DateTime, int> item in dicHistory)
            {
                // For Bar charts each pass overwrites the X-axis and YAxis2 label text with the
                // current date, so after the loop both show the last entry's date. Other types add
                // one X-axis item per date.
                if (chartType == ChartSeriesType.Bar)
                {
                    radChart.PlotArea.XAxis.AxisLabel.TextBlock.Text = item.Key.ToShortDateString();
                    radChart.PlotArea.YAxis2.AxisLabel.TextBlock.Text = item.Key.ToShortDateString();
                }
                else
                {
                    radChart.PlotArea.XAxis.AddItem(item.Key.ToShortDateString());
                }

                // The value is added in the same pass as its date label, so the point's position
                // matches the label's position on the axis.
                series.AddItem(item.Value);
            }
                
            // NextTick layout places the X-axis labels on the tick marks.
            radChart.PlotArea.XAxis.LayoutMode = ChartAxisLayoutMode.NextTick;

            // show the border 
            series.Appearance.Border.Color = Color.Black;
            // Value labels are hidden on the points, and each series shape is drawn with a black
            // border.
            series.Appearance.ShowLabels = false;

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        /// <summary>
        /// Returns the results of a callback event that targets a control.
        /// </summary>
        /// <returns>
        /// The result of the callback.
        /// </returns>
        public string GetCallbackResult()
        {
            // The result is always the empty string, so the client's ReceiveServerDataCallback
            // always receives an empty value.
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }

            return string.Empty;
        }

        /// <summary>
        /// Processes a callback event that targets a control.
        /// </summary>
        /// <param name="eventArgument">A string that represents an event argument to pass to the event handler.</param>
        public void RaiseCallbackEvent(string eventArgument)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // Stores the argument sent through CallServer in session under the gridTableName key.
            Session[Constants.gridTableName] = eventArgument;

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }
    }
}
