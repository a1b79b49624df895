namespace LanreVik
{
    public partial class mailserversettings
    {
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Panel pblContent;
        protected global::System.Web.UI.WebControls.Label lblResult;
        protected global::System.Web.UI.WebControls.Label lbMailServer;
        protected global::System.Web.UI.WebControls.TextBox tbMailServer;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvMailServer;
        protected global::System.Web.UI.WebControls.Label lbPortAddress;
        protected global::Telerik.Web.UI.RadNumericTextBox tbPortAddress;
        protected global::System.Web.UI.WebControls.Label lbTimeOut;
        protected global::Telerik.Web.UI.RadNumericTextBox tbTimeOut;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label lbUserName;
        protected global::System.Web.UI.WebControls.TextBox tbUserName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvUser;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revUser;
        protected global::System.Web.UI.WebControls.Label lbPassword;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPassword;
        protected global::System.Web.UI.WebControls.CheckBox cbUseSSL;
        protected global::System.Web.UI.WebControls.CheckBox cbHighPriority;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow rowBtn;
        protected global::System.Web.UI.WebControls.Button btnTestSettings;
        protected global::System.Web.UI.WebControls.Button btnSaveSettings;
    }
}
