namespace LanreVik
{
    public partial class ConfigurePermission
    {
        protected global::Telerik.Web.UI.RadScriptBlock rsb1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label lbHeader;
        protected global::System.Web.UI.WebControls.Label lbuserinfo;
        protected global::System.Web.UI.WebControls.Label lbEvLogPer;
        protected global::Telerik.Web.UI.RadGrid rgTestResult;
        protected global::System.Web.UI.WebControls.Label lbAdminUserAccountMsg;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trUserCredential;
        protected global::System.Web.UI.WebControls.Label lbusername;
        protected global::System.Web.UI.WebControls.TextBox tbAdminName;
        protected global::System.Web.UI.WebControls.Label lbadminpwd;
        protected global::System.Web.UI.WebControls.TextBox tbAdminPwd;
        protected global::System.Web.UI.WebControls.Button btOK;
        protected global::System.Web.UI.WebControls.Label lbErrorInfo;
        protected global::System.Web.UI.WebControls.HiddenField hfscopeDetails;
    }
}
