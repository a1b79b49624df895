/*
 * Shows permission test results for a domain scope and takes administrator credentials to grant
 * event log access. The first load reads a results table and a serialized scope string from
 * session, lists the results in a grid and keeps the scope string in a hidden field. On OK, the
 * scope is parsed again from that field and the credentials are checked against it. The permission
 * is set only if that check succeeds, and both must succeed before the hosting window closes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;
using ElreVanAccountLockoutAnalyzerInterface;
using System.Security.Cryptography;
using GalneTro;

namespace LanreVik
{
    public partial class ConfigurePermission : BasePage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Only the results key is null-checked. When it is set, Session["scopedetail"]
                // must be set too, or ToString throws NullReferenceException.
                if (Session["operationtestumresult"] != null)
                {
                    DataTable result = (DataTable)Session["operationtestumresult"];
                    string scopeDetailAsString = Session["scopedetail"].ToString();
                    InitializeTestResult(result, scopeDetailAsString);
                }
            }
        }

        protected void btOK_Click(object sender, EventArgs e)
        {
            /****************   Method History   ***************
             * Methodname: btOK_Click
             * Description: Click event on the OK button. 
             * In this method check whether the user has sufficient permission to perform the operations.
             * If not add registry to the user to access the API Audit Log
             ****************             End           ***************/
            string scopeDetailAsString = hfscopeDetails.Value;
            // The scope is taken from the hidden field that InitializeTestResult wrote, not from
            // session.
            ScopeDetails scopedetails = ScopeDetails.GetScopeDetails(scopeDetailAsString);
            string errormessage = string.Empty;
            string useraccount = tbAdminName.Text;
            string domainname = scopedetails.DomainController;
            string OUPath = string.Empty;
            IEventAnalyzerInterface eventAnalizer = RemotingClient.GetInstance().GetEventAnalyzer();
            // ScopeAuthentication may rewrite domainname and useraccount through ref and sets OUPath
            // through out. The possibly rewritten useraccount is the one passed to
            // SetAPIEventLogAccessPermission.
            if (eventAnalizer.ScopeAuthentication(scopedetails.DomainName, ref domainname, ref useraccount, tbAdminPwd.Text, out errormessage, out OUPath))
            {
                string reportMessage = string.Empty;
                if (!eventAnalizer.SetAPIEventLogAccessPermission(scopeDetailAsString, useraccount, tbAdminPwd.Text, out reportMessage))
                {
                    return;
                }
                // The window closes only after both authentication and the permission grant
                // succeed.
                RadAjaxManager1.ResponseScripts.Add("GetRadWindow().close();");
            }
            else
            {
                // When authentication fails, the hidden error label is made visible with the
                // analyzer's message.
                lbErrorInfo.Style.Add(HtmlTextWriterStyle.Display, "block");
                lbErrorInfo.Text = errormessage;
            }
        }

        private void InitializeTestResult(DataTable testresult, string scopeDetailAsString)
        {
            /****************   Method History   ***************
            * Methodname: InitializeTestResult
            * Description: Populate the returned result in grid.
            ****************             End           ***************/
            hfscopeDetails.Value = scopeDetailAsString;
            ScopeDetails scopedetail = ScopeDetails.GetScopeDetails(scopeDetailAsString);
            lbuserinfo.Text = string.Format("The selected user is <b>{0}</b>.Before click on OK button, please make sure the below permissions are assigned to the selected account.", scopedetail.UserName);
            // Each row of GetRootDCPermissionAccessList holds both test outcomes as columns; each
            // becomes one Tests/Result row named after its column.
            DataTable testtable = new DataTable();
            testtable.Columns.Add("Tests");
            testtable.Columns.Add("Result");
            foreach(DataRow dr in testresult.Rows)
                foreach (string test in new[] { "APIEventLogReadPermission", "LDAPCreateDeletePermission" })
                    testtable.Rows.Add(new object[]{test, dr[test]});
            rgTestResult.DataSource = testtable;
            rgTestResult.DataBind();
        }
    }
}
