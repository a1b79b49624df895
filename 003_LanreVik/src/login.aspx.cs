/*
 * Builds the sign-in form on the first request and authenticates the administrator when the image
 * button is clicked. On first load, Page_Load reads the registered license through the remoting
 * client; when there is no license, or it lists no added administrators, it shows the default
 * admin credentials and prefills the form. SetScope then fills the domain combo box, with each
 * item's value holding the scope XML. On a successful login, the click handler stores user and
 * license state in the session, and SetSessionForSuperAdmin parses the selected item's XML to
 * store the domain before the redirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElreVanAccountLockoutAnalyzerInterface;
using Telerik.Web.UI;
using System.Xml.Linq;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // Setup runs only on the first request, so a postback such as the login click does not
            // reach SetScope, which would clear the domain list before the selection is read.
            if (!this.Page.IsPostBack)
            {
                string logoutFlag = Request.QueryString["Logout"];

                // Only a Logout value of true, in any letter case, clears the session; a missing
                // or different value leaves it untouched.
                if (string.Equals("true", logoutFlag, StringComparison.InvariantCultureIgnoreCase))
                {
                    Session.Clear();
                }

                // get remote object.
                IEventAnalyzerInterface eeAnalyzer = RemotingClient.GetInstance().GetEventAnalyzer();
                // get the registered license.
                LicenseSettings currentSettings = LicenseSettings.GetClassFromXmlString(eeAnalyzer.GetRegisteredLicense());

                // A null result means no registered license could be read, so the page falls back
                // to the default admin hints.
                if (null == currentSettings)
                {
                    lblDefaultAdminInfo.Text = "There is no valid license available. Please use default admin credentials and register your license using License Manager from the Admin section. <br/>" +
                        "You can also re-export the Product Tour and import it back to have a 30 day trial. <br/>" +
                        "Default admin user id is <b>{0}</b> and password is <b>{1}</b> <br/>";
                        
                    // The default admin string must contain a '|': the part before it fills {0}
                    // (user id) and the part after it fills {1} (password) in the label text
                    // above.
                    string[] arrDefaultAdmin = Constants.GetDefaultAdmin().Split('|');

                    lblDefaultAdminInfo.Text = string.Format(lblDefaultAdminInfo.Text, arrDefaultAdmin[0], arrDefaultAdmin[1]);

                    string softwareName = Constants.ProductNameClient;

                    lblTrialInfo.Text = string.Format("<div> This system will be fully functional for the next {0} days. <br/> Thank you for your interest in ElreVan Account Lockout Analyzer.  </div>",softwareName);

                    tbUserName.Text = "admin";
                    // The password is written as the rendered value attribute rather than through
                    // Text, so the field arrives prefilled.
                    tbPassword.Attributes["value"] = "admin";
                }
                else if (currentSettings.dictAddedAdmins.Count == 0)
                {
                    // A license exists but has no added administrators; the same default admin
                    // hint and prefill are shown.
                    lblDefaultAdminInfo.Text = "There is no valid administrator defined. Please use default admin credentials and add administrators from the Admin section.<br/>" +
                        "You can also re-export the Product Tour and import it back to have a 30 day trial.<br/>" +
                        "Default admin user id is <b>{0}</b> and password is <b>{1}</b><br/>";

                    string[] arrDefaultAdmin = Constants.GetDefaultAdmin().Split('|');

                    lblDefaultAdminInfo.Text = string.Format(lblDefaultAdminInfo.Text, arrDefaultAdmin[0], arrDefaultAdmin[1]);

                    string softwareName = Constants.ProductNameClient;
                    lblTrialInfo.Text = string.Format("<div> This system will be fully functional for the next {0} days. <br/> Thank you for your interest in ElreVan Account Lockout Analyzer.  </div>",softwareName );

                    tbUserName.Text = "admin";
                    tbPassword.Attributes["value"] = "admin";
                }

                // Pressing Enter submits through the image button, and the cursor starts in the
                // user name field.
                form1.DefaultButton = imgbtnLogin.UniqueID;
                form1.DefaultFocus = tbUserName.UniqueID;

                // populate the configured domains.
                SetScope();
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }       

        protected void imgbtnLogin_Click(object sender, ImageClickEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            IEventAnalyzerInterface eeAnalyzer = RemotingClient.GetInstance().GetEventAnalyzer();            

            string msg = string.Empty;
            bool bIsLicenseExpired = false;
            // The remote call returns a reason in msg and the expiry flag in bIsLicenseExpired
            // through out; msg is shown only when authentication fails.
            if (eeAnalyzer.IsAuthenticatedAdmin(tbUserName.Text, tbPassword.Text, out msg, out bIsLicenseExpired))
            {
                Session[SessionInfoSettings.UserName] = tbUserName.Text;

                string strLicenseExpiryDate = string.Empty;
                bool bValidForCurrentPeriod = true;
                // Besides the license check result, ValidatingLicense returns the expiry date and
                // the current-period flag through out parameters; both are stored below.
                Session[SessionInfoSettings.ValidateLicense] = BasePage.ValidatingLicense(out strLicenseExpiryDate, out bValidForCurrentPeriod);

                Session[SessionInfoSettings.IsTrial] = bValidForCurrentPeriod;

                // The expiry date is written only when non-empty, so any earlier value in the
                // session stays in place otherwise.
                if (!string.IsNullOrEmpty(strLicenseExpiryDate))
                    Session[SessionInfoSettings.ExpiryDate] = strLicenseExpiryDate;

                Session[SessionInfoSettings.bIsLicenseExpired] = bIsLicenseExpired;

                // Defaults to the dashboard unless an earlier request stored a referring URL in the
                // session.
                string baseDomain = "Home.aspx";

                if (Session[SessionInfoSettings.CurrentReferringUrl] != null)
                    baseDomain = Session[SessionInfoSettings.CurrentReferringUrl].ToString();

                // The domain must be stored before Response.Redirect, which ends the response by
                // default, so no later line runs.
                SetSessionForSuperAdmin();

                // send the user to the default.aspx page for any permissions
                Response.Redirect(baseDomain);
            }
            else
                lblError.Text = string.Format("Login error. Please check your username and password.<br/> {0}", msg);

            // Reached only after a failed login, because on success the redirect ends the request
            // first.
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        #region private methods

        /// <summary>
        /// Fills the domain combo box from the remote scope list; each entry is an XML string whose
        /// parsed DomainName becomes the item text and whose raw XML becomes the item value.
        /// </summary>
        private void SetScope()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            IEventAnalyzerInterface eeAnalyzer = RemotingClient.GetInstance().GetEventAnalyzer();
            List<string> scopeList = eeAnalyzer.GetListOfScopeDetailsAsString();

            // Clearing first means the box holds only the current remote scope list.
            rcbDomainName.Items.Clear();

            if (!scopeList.Count.Equals(0))
            {
                ScopeDetails details = null;
                RadComboBoxItem scopeItem = null;
                foreach (string item in scopeList)
                {
                    // XElement.Parse throws on malformed XML, so one bad scope string stops the
                    // whole list from loading.
                    details = ScopeDetails.GetScopeDetails(XElement.Parse(item));

                    scopeItem = new RadComboBoxItem(details.DomainName, item);

                    // With ignoreCase true, a scope whose domain name repeats in any letter case
                    // is dropped and the first one wins; for example, ABC after abc is skipped.
                    RadComboBoxItem foundItem = rcbDomainName.Items.FindItemByText(scopeItem.Text, true);

                    if (foundItem == null) 
                        rcbDomainName.Items.Add(scopeItem);
                }                
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Stores the domain name of the selected scope in the session as the domain logged in,
        /// and the scope itself as the selected scope.
        /// </summary>
        private void SetSessionForSuperAdmin()
        {
            string scopeSelected = rcbDomainName.SelectedItem != null ? rcbDomainName.SelectedItem.Value : string.Empty;

            if (!string.IsNullOrEmpty(scopeSelected))
            {
                // The selected value is the scope XML stored by SetScope; parsing it again yields
                // the same DomainName shown as the item text.
                string domainNameConfigured = ScopeDetails.GetScopeDetails(XElement.Parse(scopeSelected)).DomainName;
                                
                Session[SessionInfoSettings.DomainLoggedIn] = domainNameConfigured;                
                Session[Constants.selectedScope] = scopeSelected;
            }
        }

        #endregion              
    }
}
