namespace LanreVik
{
    public partial class errorpage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;

        protected global::Telerik.Web.UI.RadDockZone RadDockZone1;

        protected global::Telerik.Web.UI.RadDock RadDock1;

        protected global::System.Web.UI.WebControls.Label lblError;

        protected global::System.Web.UI.WebControls.Label lblSource;

        protected global::System.Web.UI.WebControls.Label lblStack;
    }
}
