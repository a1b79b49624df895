/*
 * Code-behind for the admin master page; it lets content pages highlight a navigation tab by its
 * zero-based index and reach the outer master page typed as Main.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LanreVik
{
    public partial class Admin : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public int SelectedTab
        {
            set
            {
                rtsAdminNav.Tabs[value].Selected = true;
            }
        }

        public Main Master
        {
            get { return (Main)base.Master; }
        }
    }
}
