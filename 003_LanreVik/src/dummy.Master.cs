/*
 * A master page whose load handler does nothing; content pages fill its head and cphAdminContent
 * placeholders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;
namespace LanreVik
{
    public partial class dummy : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
