namespace LanreVik
{
    public partial class ScopeInformation
    {
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Panel pblContent;
        protected global::System.Web.UI.WebControls.Label lblResult;
        protected global::System.Web.UI.WebControls.Label lbDomainName;
        protected global::System.Web.UI.WebControls.TextBox tbDomainName;
        protected global::System.Web.UI.WebControls.Label lblDCName;
        protected global::System.Web.UI.WebControls.TextBox tbDCName;
        protected global::System.Web.UI.WebControls.Label lblUserName;
        protected global::System.Web.UI.WebControls.TextBox tbUserName;
        protected global::System.Web.UI.WebControls.Label lblPassword;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;
    }
}
