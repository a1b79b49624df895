/*
 * Lists the users that match the "key" query-string value so an administrator can pick some of
 * them. On the first request the remoting service's search results are split into a five-column
 * table and bound to the grid. OK copies the selected grid rows back into a table with the same
 * columns, stores it in Session["AdSearch"] for browseADobjects.aspx, and queues the client
 * script CloseAndRebind().
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using GalneTro;
using ElreVanAccountLockoutAnalyzerInterface;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class searchedResult : BasePage
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            InitializeGridView();

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }
        #endregion

        #region Private Methods

        private void InitializeGridView()
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // The table is built and bound only on the first request; postbacks depend on the grid
            // keeping its bound rows.
            if (!Page.IsPostBack)
            {
                string key = Request.QueryString["key"];
                string domain = "example";
                DataTable dataTableForData = new DataTable();
                LoadColumns(dataTableForData);

                if (string.IsNullOrEmpty(key))
                {
                    // This branch runs only when key is null or empty, so nothing is appended
                    // after "for ".
                    radGridSearchResults.MasterTableView.NoMasterRecordsText = EmptyGridMessage("No results were returned for " + key + ".");
                    dataTableForData.Rows.Clear();
                }
                else
                {
                    IEventAnalyzerInterface EventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();

                    // Every search passes the same fixed domain value; only the key comes from the
                    // request.
                    List<string> userList = EventAnalyzerInterface.SearchResults(domain, key);

                    foreach (string user in userList)
                    {
                        // Each result must split on ';' into at least five fields, otherwise
                        // indexing throws IndexOutOfRangeException.
                        string[] valuse = user.Split(';');

                        // Each result is "class;GUID;description;name;displayName"; the row is
                        // ObjectName=name, ObjectGUID=GUID, ObjectClass=class (no DC or DN comes back).
                        string[] rowItems = { valuse[3], valuse[1], valuse[0], string.Empty, string.Empty };
                        // ObjectGUID is the primary key, so two results with the same GUID make
                        // Rows.Add throw ConstraintException.
                        dataTableForData.Rows.Add(rowItems);

                    }

                    // The key is HTML-encoded here because EmptyGridMessage puts its message into
                    // the markup without encoding it.
                    radGridSearchResults.MasterTableView.NoMasterRecordsText = EmptyGridMessage("No more results found for " + HttpUtility.HtmlEncode(key) + ".");
                }

                radGridSearchResults.DataSource = dataTableForData;
                radGridSearchResults.DataBind();
            }

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();

        }
        #endregion

        #region Utilitiy

        /// <summary>
        /// Both the search table and the selection table are created here, with the columns and
        /// the unique ObjectGUID key of browseADobjects' grid, into which the selection is merged.
        /// </summary>
        private void LoadColumns(DataTable dataTable)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            dataTable.Columns.Add("ObjectName");
            dataTable.Columns.Add("ObjectGUID");
            dataTable.Columns.Add("ObjectClass");
            dataTable.Columns.Add("SourceDC");
            dataTable.Columns.Add("oDN");

            dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns["ObjectGUID"] };

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();

        }



        #endregion
        private string EmptyGridMessage(string message)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // The message is formatted into the markup as given, so callers must encode any
            // user-supplied text first.
            string script = "<div style='margin: 15px; width: 90%; text-align: center; padding: 10px; border: 1px solid gray'>{0}</div>";
            script = string.Format(script, message);

            if (Constants.IsDebugEnabled)
                Tracer.LogExit(script);

            return script;
        }

        protected void btnOk_Click(object sender, EventArgs e)
        {

            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Stores the selection for browseADobjects.aspx to merge, then the queued
            // CloseAndRebind() script runs on the client once the AJAX response arrives.
            Session["AdSearch"] = GetRowsFromGrid();
            RadAjaxManager1.ResponseScripts.Add("CloseAndRebind();");

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        /// <summary>
        /// Rebuilds a table from the grid's selected rows by reading each cell under the same
        /// column names that LoadColumns defines.
        /// </summary>
        public DataTable GetRowsFromGrid()
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            DataTable dt = new DataTable();
            LoadColumns(dt);

            foreach (GridDataItem di in radGridSearchResults.SelectedItems)
            {
                // Only ordinary and alternating data rows are copied, so a selection that holds
                // other item types adds no rows.
                if (di.ItemType == GridItemType.AlternatingItem || di.ItemType == GridItemType.Item)
                {
                    if (di != null)
                    {
                        GridDataItem gridItem = (GridDataItem)di;


                        List<string> row = new List<string>();

                        foreach (DataColumn dc in dt.Columns)
                        {
                            // Cell text is HTML-decoded because the grid renders encoded text; a
                            // column the grid lacks yields an empty string.
                            if ((TableCell)gridItem[dc.ColumnName] != null)
                                row.Add(HttpUtility.HtmlDecode(gridItem[dc.ColumnName].Text));
                            else
                                row.Add(string.Empty);

                        }

                        dt.Rows.Add(row.ToArray());
                    }
                }
            }

            if (Constants.IsDebugEnabled)
                Tracer.LogExit(dt.Rows.Count);

            return dt;
        }


    }



}
