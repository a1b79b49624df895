/*
 * Shows the analyzer service's error log in a Telerik grid and exports it on request. The page
 * fetches the table through the remoting client on the first load, and again whenever the grid
 * raises NeedDataSource. A toolbar click names an export format in its item value. ExportClick
 * then sets up the grid's export settings and calls the matching Telerik export method.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using GalneTro;


namespace LanreVik
{
    public partial class ErrorLog : System.Web.UI.Page
    {
        /// <summary>The values of the export buttons on the page's toolbar.</summary>
        private enum FileType { Xls1, Xls, Csv, Pdf, Doc }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request avoids a remote call on every postback; after
            // that, paging, sorting and export rebinding go through rgErrorDetails_NeedDataSource.
            if (!Page.IsPostBack)
            {
                rgErrorDetails.DataSource = GetErrorData();
                rgErrorDetails.DataBind();

            }
        }
        protected void rgErrorDetails_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Only assigns the source, without DataBind, because the grid raises this event when
            // it needs data and binds by itself afterwards.
            rgErrorDetails.DataSource = GetErrorData();
        }
        private DataTable GetErrorData()
        {
            // Each call asks the remoting service again, so the two binding paths always show the
            // current error table rather than a cached copy.
            ElreVanAccountLockoutAnalyzerInterface.IEventAnalyzerInterface EventAnalyzerInterface = ElreVanAccountLockoutAnalyzerInterface.RemotingClient.GetInstance().GetEventAnalyzer();

            return EventAnalyzerInterface.GetErrorDetails();
        }
        protected void rtb_ButtonClick(object sender, RadToolBarEventArgs e)
        {


            // Parsing ignores case, so an item value of "csv" maps to FileType.Csv; a value that
            // matches no FileType name throws ArgumentException before any export starts.
            FileType exportfileType = (FileType)Enum.Parse(typeof(FileType), e.Item.Value, true);

            ExportClick(exportfileType);

        }

        private void ExportClick(FileType exportTypes)
        {
            // The first column is hidden before the export call so it is left out of the exported
            // file; this method does not make it visible again.
            int items = rgErrorDetails.MasterTableView.Items.Count;
            // Hide the first column
            rgErrorDetails.MasterTableView.Columns[0].Visible = false;

            // Export Settings
            string name = string.Empty;
            // The same base file name serves every format; only the extension and format differ
            // per case below.
            rgErrorDetails.ExportSettings.FileName = "Errors_Log";
            switch (exportTypes)
            {
                // Xls1 and Xls both give an .xls file: Xls1 writes ExcelML with data only, while
                // Xls writes HTML-based Excel with its default ExportOnlyData setting.
                case FileType.Xls1:
                    rgErrorDetails.ExportSettings.ExportOnlyData = true;
                    rgErrorDetails.ExportSettings.Excel.FileExtension = "xls";
                    rgErrorDetails.ExportSettings.Excel.Format = GridExcelExportFormat.ExcelML;
                    rgErrorDetails.MasterTableView.ExportToExcel();
                    break;
                case FileType.Xls:
                    rgErrorDetails.ExportSettings.Excel.FileExtension = "xls";
                    rgErrorDetails.ExportSettings.Excel.Format = GridExcelExportFormat.Html;
                    rgErrorDetails.MasterTableView.ExportToExcel();

                    break;
                // CSV is the only format that leaves ExportOnlyData untouched.
                case FileType.Csv:
                    rgErrorDetails.MasterTableView.ExportToCSV();
                    break;
                case FileType.Pdf:
                    rgErrorDetails.ExportSettings.ExportOnlyData = true;
                    rgErrorDetails.MasterTableView.ExportToPdf();
                    break;
                case FileType.Doc:
                    rgErrorDetails.ExportSettings.ExportOnlyData = true;
                    rgErrorDetails.MasterTableView.ExportToWord();
                    break;

            }
        }

    }
}
