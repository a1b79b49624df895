namespace LanreVik
{
    public partial class dcsettings
    {
        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;

        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;

        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;

        protected global::System.Web.UI.WebControls.Label lblResult;

        protected global::Telerik.Web.UI.RadListBox rlbAvailableDCs;

        protected global::System.Web.UI.WebControls.Button btnRight;

        protected global::System.Web.UI.WebControls.Button btnLeft;

        protected global::Telerik.Web.UI.RadListBox rlbDCsNotToUse;

        protected global::System.Web.UI.WebControls.Button btnTest;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
