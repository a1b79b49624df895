namespace LanreVik
{
    public partial class browseADobjects
    {
        protected global::Telerik.Web.UI.RadScriptBlock rsb1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.WebControls.Panel panelSearchAdobject;
        protected global::System.Web.UI.WebControls.Label lblSelectSearchtype;
        protected global::System.Web.UI.WebControls.RadioButtonList radioSearchOption;
        protected global::System.Web.UI.WebControls.Panel pnlObjectPicker;
        protected global::System.Web.UI.WebControls.Panel pnlSearch;
        protected global::Telerik.Web.UI.RadTextBox txtSearchkey;
        protected global::System.Web.UI.WebControls.ImageButton imagebtnSearch;
        protected global::System.Web.UI.WebControls.Label lblSearchResult;
        protected global::Telerik.Web.UI.RadGrid radGridSearchResults;
        protected global::System.Web.UI.WebControls.Panel pnlTreeview;
        protected global::Telerik.Web.UI.RadTreeView radADTree;
        protected global::System.Web.UI.WebControls.Label lblSelectInfo;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.Button btnOK;
        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
