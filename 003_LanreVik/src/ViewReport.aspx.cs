/*
 * Runs a free-text query typed into the page through the event analyzer reached over the remoting
 * client, and shows the returned table in a Telerik grid that can also be exported. GetReportData
 * is the one source of rows for both the grid's own data requests and the button click. An empty
 * query gives an empty table without calling the service. Export errors are logged and then passed
 * on.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElreVan;
using ElreVan.Utilities;
using System.Data;
using ElreVanAccountLockoutAnalyzerInterface;

namespace LanreVik
{
    public partial class ViewReport : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void rgViewReport_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            // Only the source is set here, because the grid binds it itself after this event.
            rgViewReport.DataSource = GetReportData();
        }

        protected void btnGenerateReport_Click(object sender, EventArgs e)
        {
            rgViewReport.DataSource = GetReportData();
            // Outside NeedDataSource the grid does not bind on its own, so the rows must be bound
            // here.
            rgViewReport.DataBind();
        }

        private DataTable GetReportData()
        {
            DataTable oTable = new DataTable();
            // A null or empty query skips the remote call, and the grid shows no rows.
            if (!string.IsNullOrEmpty(tbQuery.Text))
            {
                IEventAnalyzerInterface iInterface = RemotingClient.GetInstance().GetEventAnalyzer();
                oTable = iInterface.GetReportDetails(tbQuery.Text);
            }
            return oTable;
        }

        protected void rgViewReport_GridExporting(object sender, Telerik.Web.UI.GridExportingArgs e)
        {
            try
            {
                if (e.ExportType.Equals(Telerik.Web.UI.ExportType.Csv))
                    rgViewReport.MasterTableView.ExportToCSV();
                else if (e.ExportType.Equals(Telerik.Web.UI.ExportType.Excel))
                    rgViewReport.MasterTableView.ExportToExcel();
                else if (e.ExportType.Equals(Telerik.Web.UI.ExportType.Word))
                    rgViewReport.MasterTableView.ExportToWord();
                else if (e.ExportType.Equals(Telerik.Web.UI.ExportType.Pdf))
                    rgViewReport.MasterTableView.ExportToPdf();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }
    }
}
