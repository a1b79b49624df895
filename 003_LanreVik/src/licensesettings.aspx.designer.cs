namespace LanreVik
{
    public partial class licensesettings
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected global::Telerik.Web.UI.RadSplitter RadSplitter1;
        protected global::Telerik.Web.UI.RadPane rPaneContent;
        protected global::System.Web.UI.WebControls.HiddenField hfDomain;
        protected global::System.Web.UI.WebControls.HiddenField hfMachine;
        protected global::Telerik.Web.UI.RadPanelBar rpbContent;
        protected global::Telerik.Web.UI.RadSplitBar rspContentHelp;
        protected global::Telerik.Web.UI.RadPane rPaneHelp;
        protected global::Telerik.Web.UI.RadPanelBar RadPanelBar1;
    }
}
