/*
 * Loads the stored scope for the domain name kept in session into the form on the first request
 * and, on save, runs a chain of checks before anything is stored. SaveScope first requires all
 * four fields (Validate), then has the remote event analyzer authenticate the account
 * (ScopeValidation), whose resolved server, user and domain DN replace the typed values. The
 * resulting XML goes back to the analyzer to list missing root DC permissions; if they are out of
 * sync, the table and XML are kept in session and the permissions window is requested instead of
 * saving. The password box is never filled on load, so every save needs it typed again.
 */
using System;
using System.Data;
using ElreVan.ElreVanSystem.Security;
using GalneTro;
using ElreVanAccountLockoutAnalyzerInterface;
using System.Xml.Linq;
using ElreVan.Utilities;

using Telerik.Web.UI;
using System.Web.UI;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI.WebControls;


namespace LanreVik
{
    public partial class ScopeInformation : BasePage
    {
        /// <summary>
        /// Hides the base Master property with the typed Admin master so tab selection and the
        /// window manager can be reached; the cast only succeeds when the page uses Admin.
        /// </summary>
        public Admin Master { get { return (Admin)base.Master; } }
        /// <summary>
        /// Refilled from session on every request, because page fields do not survive a postback;
        /// it stays empty when no domain is selected in session.
        /// </summary>
        public String selectedScopedomainName = String.Empty;


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            // The tab is set to index 3 only when the query string has no Constants.aaa value.
            if (string.IsNullOrEmpty(Request.QueryString[Constants.aaa]))
            {
                Master.SelectedTab = 3;
                Master.Master.SetSelectedTab = 3;
            }

            if (Session[Constants.SELECTED_DOMAIN_NAME] != null)
                selectedScopedomainName = Session[Constants.SELECTED_DOMAIN_NAME].ToString();

            // Loading only on the first request keeps postbacks from overwriting the typed values
            // before btnSave_Click reads them.
            if (!this.Page.IsPostBack)
            {
                lblResult.Visible = false;
                LoadScopeInformation();
            }

            // Registered on every request so the Save button's AJAX response also refreshes the
            // outer master's window manager, which the permissions-window branch of SaveScope
            // depends on.
            RadAjaxManager1.AjaxSettings.AddAjaxSetting(btnSave, Master.Master.WindowManager);
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            SaveScope();
        }

        #region "Methods"

        private void LoadScopeInformation()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            IEventAnalyzerInterface ieventAnalyzer = RemotingClient.GetInstance().GetEventAnalyzer();
            string scopeDetailXML = ieventAnalyzer.GetScopeDetailAsStringForThisDomain(selectedScopedomainName);

            ScopeDetails scopeDetail = ScopeDetails.GetScopeDetails(XElement.Parse(scopeDetailXML));
            tbDomainName.Text = scopeDetail.DomainName;
            // Domain and DC boxes are locked, leaving only user name and password editable on this
            // page.
            tbDomainName.Enabled = false;
            tbDCName.Text = scopeDetail.DomainController;
            tbDCName.Enabled = false;
            tbUserName.Text = scopeDetail.UserName;
        }

        private ScopeDetails GetScope()
        {
            ScopeDetails scopeDetail = new ScopeDetails();
            scopeDetail.DomainName = tbDomainName.Text;
            scopeDetail.DomainController = tbDCName.Text;
            scopeDetail.UserName = tbUserName.Text;
            // The password is carried as a SecureString inside ScopeDetails.
            scopeDetail.Password = SecureStringUtil.GetSecureStringFromPasswordString(tbPassword.Text);

            return scopeDetail;
        }

        private void SaveScope()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            string errorMessage = string.Empty;
            lblResult.Visible = true;
            // The empty-field check runs before the remote authentication, and whichever step
            // fails supplies the errorMessage shown.
            if (Validate(out errorMessage))
            {
                string resolvedUserName = string.Empty;
                string resolvedServerName = string.Empty;
                string dominDN = string.Empty;
                ScopeDetails scopeDetail = GetScope();

                if (ScopeValidation(out errorMessage, out resolvedUserName, out resolvedServerName, out dominDN))
                {
                    // The saved domain name is derived from the DN the analyzer returned, not from
                    // the text box.
                    scopeDetail.DomainDN = dominDN;
                    scopeDetail.DomainName = ActiveDirectoryUtility.GetDomainNameFromDN(dominDN);
                    scopeDetail.UserName = resolvedUserName;
                    scopeDetail.DomainController = resolvedServerName;
                    string dataTableXML = ScopeDetails.GetScopeDetailAsXElement(scopeDetail).ToString();

                    IEventAnalyzerInterface eventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();
                    bool isOutOfSync = false;
                    DataTable dt = eventAnalyzerInterface.GetRootDCPermissionAccessList(dataTableXML, out isOutOfSync);
                    // Nothing is saved on this path; the permission table and scope XML are left
                    // in session and the master page is told to show the configure-permissions
                    // window.
                    if (isOutOfSync)
                    {
                        Session[Constants.MISSING_PERMISSION_DT] = dt;
                        Session[Constants.SCOPE_DETAIL] = dataTableXML;
                        Master.Master.ShowConfigurePermissionsWindow = true;
                    }
                    else
                    {
                        eventAnalyzerInterface.UpdateScopeDetails(dataTableXML);
                        lblResult.Text = string.Format(com.velsadex.ElreVan.Resource.CommonResource.Result, com.velsadex.ElreVan.Resource.CommonResource.Saved);
                    }
                }
                else
                {
                    lblResult.Text = string.Format(com.velsadex.ElreVan.Resource.CommonResource.Result, errorMessage);
                }
            }
            else
            {
                lblResult.Text = string.Format(com.velsadex.ElreVan.Resource.CommonResource.Result, errorMessage);
            }
        }

        private bool ScopeValidation(out string errorMessage, out String resolvedUserName, out String resolvedServerName, out String dominDN)
        {
            bool IsScopeValid = false;

            errorMessage = string.Empty;
            // Seeded with the typed values and passed by ref, so the analyzer can replace them
            // with resolved names; if it does not, the typed values flow back to SaveScope
            // unchanged.
            resolvedServerName = tbDCName.Text;
            resolvedUserName = tbUserName.Text;

            IEventAnalyzerInterface eventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            if (eventAnalyzerInterface.ScopeAuthentication(tbDomainName.Text, ref resolvedServerName, ref resolvedUserName, tbPassword.Text, out errorMessage, out dominDN))
                IsScopeValid = true;
            else
            {
                IsScopeValid = false;
                // Newlines in the analyzer's message become break tags so a multi-line message
                // renders on separate lines in lblResult.
                errorMessage = errorMessage.Replace("\n", "</br>");
            }
            return IsScopeValid;
        }



        private bool Validate(out string errorMessage)
        {
            bool IsValid = false;
            errorMessage = string.Empty;
            // Only the first empty field in form order is reported, e.g. with both domain and
            // password empty only the domain message appears; whitespace-only text counts as
            // filled.
            if (string.IsNullOrEmpty(tbDomainName.Text))
                errorMessage = com.velsadex.ElreVan.Resource.CommonResource.DomainNameIsEmptyErrorMsg;
            else if (string.IsNullOrEmpty(tbDCName.Text))
                errorMessage = com.velsadex.ElreVan.Resource.CommonResource.DCNameIsEmptyErrorMsg;
            else if (string.IsNullOrEmpty(tbUserName.Text))
                errorMessage = com.velsadex.ElreVan.Resource.CommonResource.UserNameIsEmptyErrorMsg;
            else if (string.IsNullOrEmpty(tbPassword.Text))
                errorMessage = com.velsadex.ElreVan.Resource.CommonResource.PasswordIsEmptyErrorMsg;
            else
                IsValid = true;
            return IsValid;
        }


        /// <summary>
        /// On a client-side AJAX request the result label shows the scope-updating message; the
        /// request argument is not read.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            RemotingClient.GetInstance().GetEventAnalyzer();
            Session[Constants.USER_ID].ToString();
            lblResult.Visible = true;

            string msg = Constants.ScopeUpdatingMsg;
            lblResult.Text = string.Format(com.velsadex.ElreVan.Resource.CommonResource.Result, msg);
        }
        #endregion
    }

}
