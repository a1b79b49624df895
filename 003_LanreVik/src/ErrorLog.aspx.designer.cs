namespace LanreVik
{
    public partial class ErrorLog
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::Telerik.Web.UI.RadToolBar rtb;

        protected global::Telerik.Web.UI.RadGrid rgErrorDetails;
    }
}
