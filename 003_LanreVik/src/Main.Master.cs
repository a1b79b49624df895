/*
 * Code-behind for the site's outer master page: the main tab strip, the window manager that opens
 * the dialogs (computer picker, unlock results, scope permissions) and the content placeholder.
 */
using System;
using System.Web.UI;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class Main : System.Web.UI.MasterPage
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            // Home's AJAX setting names the control whose requests refresh its audit zone; a
            // master's Init runs before its page's Load, where Home reads it.
            Session[Constants.ajaxControlID] = "RadAjaxManager1";
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        public int SetSelectedTab
        {
            set { rtsMainNav.Tabs[value].Selected = true; }
        }

        public Control WindowManager
        {
            get { return RadWindowManager1; }
        }

        public bool ShowSelectComputerWindow
        {
            set { rwSelectComputer.VisibleOnPageLoad = value; }
        }

        public bool ShowUnlockResultWindow
        {
            set { rwUnlockResult.VisibleOnPageLoad = value; }
        }

        public bool ShowConfigurePermissionsWindow
        {
            set { rwConfigurePermission.VisibleOnPageLoad = value; }
        }
    }
}
