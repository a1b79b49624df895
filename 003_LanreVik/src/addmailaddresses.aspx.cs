/*
 * Fills the mail box and the hidden mode field from the MailAddress and Mode query-string values
 * on the first load only, so a postback keeps whatever the user has typed since.
 */
using System;
using GalneTro;
using ElreVanAccountLockoutAnalyzerInterface;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElreVan.Utilities;


namespace LanreVik
{
    public partial class addmailaddresses : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (!Page.IsPostBack)
            {
                tbMail.Text = Request.QueryString["MailAddress"];
                hidMode.Value = Request.QueryString["Mode"];
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
    }
}
