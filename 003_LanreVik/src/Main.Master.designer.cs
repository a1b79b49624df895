namespace LanreVik
{
    public partial class Main
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Telerik.Web.UI.RadTabStrip rtsMainNav;
        protected global::System.Web.UI.WebControls.HyperLink hlLogout;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow rwSelectComputer;
        protected global::Telerik.Web.UI.RadWindow rwUnlockResult;
        protected global::Telerik.Web.UI.RadWindow rwConfigurePermission;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphMainContent;
    }
}
