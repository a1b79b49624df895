/*
 * Unlocks the users listed in session for the selected domain and shows each user's result in a
 * grid. Page_Load copies the domain name from session into a field before the grid asks for data.
 * The grid's data handler runs the unlock only on the first request and caches the result table in
 * session, and later postbacks rebind from that cache, so users are not unlocked a second time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;
using ElreVanAccountLockoutAnalyzerInterface;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class unlockresult : System.Web.UI.Page
    {
        /// <summary>
        /// Stays empty when the session key is missing, and that empty name is then passed to
        /// UnlockUser.
        /// </summary>
        public string selectedScopedomainName = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            /****************   Method History   ***************
             * Methodname: Page_Load
             * Description: Event Handler for Page LOad. Read the selected domain name from the session
             ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (Session["selectedScopedomainName"] != null)
                selectedScopedomainName = Session["selectedScopedomainName"].ToString();
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void rgResult_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            /****************   Method History   ***************
            * Methodname: rgResult_NeedDataSource
            * Description: This event is for the radgrid populate with the Result of Unlock
            ****************             End           ***************/
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (!IsPostBack)//Radgrid, It call two times on the pageload.To avoid that, we put it in is postback
            {
                string serverresult;
                List<String> Samaccount = (List<string>)Session["userlist"];
                // Session["userlist"] must hold a List<string>. The returned dictionary becomes
                // one row per key with its value as the result, and serverresult is not used here.
                Dictionary<string, string> Result = LockoutLogonFailureGenerator.UnlockUser(selectedScopedomainName, Samaccount, out serverresult);
                DataTable datatable = new DataTable();
                datatable.Columns.Add("UserName");
                datatable.Columns.Add("Result");
                foreach (KeyValuePair<string, string> item in Result)
                    datatable.Rows.Add(new object[] { item.Key, item.Value });

                Session["ResultTable"] = datatable;
            }
            // On postbacks the table cached in Session["ResultTable"] is reused, so rebinding
            // shows the same results without repeating the unlock.
            rgResult.DataSource = Session["ResultTable"];
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
    }
}
