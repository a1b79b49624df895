namespace LanreVik
{
    public partial class home
    {
        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;

        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;

        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;

        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        protected global::System.Web.UI.WebControls.Panel pnlChart;

        protected global::System.Web.UI.WebControls.HiddenField hidFirstLoad;

        protected global::Telerik.Web.UI.RadToolBar rtbChartOptions;

        protected global::Telerik.Web.UI.RadChart rcLogonFailures;

        protected global::Telerik.Web.UI.RadToolBar rtbChartLocks;

        protected global::Telerik.Web.UI.RadChart rcAccountLocks;

        protected global::Telerik.Web.UI.RadDockZone rdzAudit;

        protected global::Telerik.Web.UI.RadDock rdAudit;

        protected global::Telerik.Web.UI.RadToolBar rtpActions;

        protected global::System.Web.UI.WebControls.PlaceHolder phGrid;
    }
}
