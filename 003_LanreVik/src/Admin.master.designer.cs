namespace LanreVik
{
    public partial class Admin
    {
        protected global::Telerik.Web.UI.RadSplitter RadSplitter1;
        protected global::Telerik.Web.UI.RadPane rPaneContent;
        protected global::Telerik.Web.UI.RadTabStrip rtsAdminNav;
        protected global::Telerik.Web.UI.RadMultiPage rmpAdminSettings;
        protected global::Telerik.Web.UI.RadPageView rpvAdminSettings;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphAdminContent;
        protected global::Telerik.Web.UI.RadSplitBar rspContentHelp;
        protected global::Telerik.Web.UI.RadPane rPaneHelp;
        protected global::Telerik.Web.UI.RadPanelBar rpbHelp;
    }
}
