namespace LanreVik
{
    public partial class ViewReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Label lblEnterQuery;
        protected global::System.Web.UI.WebControls.TextBox tbQuery;
        protected global::System.Web.UI.WebControls.Button btnGenerateReport;
        protected global::Telerik.Web.UI.RadGrid rgViewReport;
        protected global::Telerik.Web.UI.RadAjaxManager ramViewReport;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel ralpViewReport;
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
    }
}
