namespace LanreVik
{
    public partial class logonfailure
    {
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;

        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;

        protected global::System.Web.UI.HtmlControls.HtmlTable tabContent;

        protected global::Telerik.Web.UI.RadToolBar rtbGenerateTime;

        protected global::System.Web.UI.WebControls.HiddenField hidFirstLoad;

        protected global::Telerik.Web.UI.RadToolBar rtpActions;

        protected global::Telerik.Web.UI.RadGrid rgLogonFailures;

        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;
    }
}
