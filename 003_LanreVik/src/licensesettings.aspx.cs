/*
 * Shows and edits the registered licence held by the event analyzer service: the licence details,
 * the upgrade licences, and the added administrators, one of them marked root. The admin handlers
 * each read the licence XML fresh from the service, parse it into LicenseSettings, change it,
 * write the whole licence back through RegisterLicense and then rebind the admins grid. Initialize
 * fills the panels on first load and after every AJAX request. It also stores in session the flags
 * that Page_Load reads on each request to show or hide panels. Panel items are used by index: 0
 * licence, 1 upgrade licences, 2 administrators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;

using ElreVan.Utilities;
using GalneTro;
using ElreVanAccountLockoutAnalyzerInterface;

namespace LanreVik
{
    public partial class licensesettings : BasePage
    {
        /// <summary>
        /// Hides Page.Master behind a typed view; the cast throws if the page runs under a master
        /// of another type.
        /// </summary>
        public Main Master
        {
            get { return (Main)base.Master; }
        }
        /// <summary>
        /// A new page instance is made for each request, so Add in LoadHelpMessages never meets the
        /// keys from an earlier request.
        /// </summary>
        public Dictionary<string, string> dicHelpMessages = new Dictionary<string, string>();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            // Nothing in this site sets the flag or has the page named below: unset means stay.
            if (!Boolean.Parse((Session["DebugActiveDirectoryOperation"] ?? true).ToString()))
                Response.Redirect("ManageChangeDetection.aspx");
            // After the tab is selected, the three status labels are cleared on every request, so
            // a message shows only on the request that set it.
            Master.SetSelectedTab = TabTypeConstants.Misc;
            ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = string.Empty;
            ((Label)rpbContent.Items[0].FindControl("lblDisableLicenseInfo")).Text = string.Empty;
            ((Label)rpbContent.Items[1].FindControl("lblDisableUpgradeLicenseInfo")).Text = string.Empty;
            // Postbacks rely on view state and on the session flags that an earlier Initialize
            // stored.
            if (!Page.IsPostBack)
                Initialize();
            // Requires both session flags to hold bools. On first load Initialize has just stored
            // them, so they match the licence read moments before.
            rpbContent.Items[1].Visible = Boolean.Parse(Session["UnlimitedAdminCount"].ToString());
            rpbContent.Items[2].Visible = Boolean.Parse(Session["ShowMoreAdmins"].ToString());
            // Runs on postbacks too, since the dictionary starts empty on each request.
            LoadHelpMessages();
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        private void LoadHelpMessages()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            dicHelpMessages.Add("licensesettings.aspx", HelpMessages.LicenseProductRegister);
            dicHelpMessages.Add("licenseDetails", HelpMessages.LicenseProductinfo);
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
        private void Initialize()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            // A null result from GetClassFromXmlString is treated below as no licence registered.
            IEventAnalyzerInterface iInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            LicenseSettings settings = LicenseSettings.GetClassFromXmlString(iInterface.GetRegisteredLicense());
            // The columns are untyped and hold text, so the support dates are added through
            // ToString.
            DataTable dt = new DataTable();
            dt.Columns.Add("computerName");
            dt.Columns.Add("domainName");
            dt.Columns.Add("supportFromDate");
            dt.Columns.Add("supportToDate");
            // The administrators (and the upgrade licences of an unlimited licence) are shown only
            // when a licence is registered.
            Session["ShowMoreAdmins"] = settings != null;
            // Starts as false so that without a licence the upgrade panel stays hidden. It takes
            // the licence's own flag only when a licence is parsed.
            Session["UnlimitedAdminCount"] = false;
            RadGrid gridSupports = (RadGrid)rpbContent.Items[1].FindControl("rgUpgradeLicense");
            
            if (settings != null)
            {
                rpbContent.Items[0].FindControl("Table1").Visible = true;
                ((Label)rpbContent.Items[0].FindControl("lblComputerName")).Text = settings.FullyQualifiedcomputerName;
                ((Label)rpbContent.Items[0].FindControl("lblDomainName")).Text = settings.DomainName;
                // The change-licence link is hidden for a trial session; this needs the IsTrial
                // session value to hold a bool.
                rpbContent.Items[0].FindControl("lbtnLicenseChange").Visible = !Boolean.Parse(Session[SessionInfoSettings.IsTrial].ToString());
                // One row per upgrade licence; an empty list binds an empty table.
                foreach (var lic in settings.lstUpgradeLicense)
                    dt.Rows.Add(new object[] { lic.FullyQualifiedcomputerName, lic.DomainName, lic.SupportFromDate.ToString(), lic.SupportToDate.ToString() });
                Session["UnlimitedAdminCount"] = settings.IsUnlimitedAdminCount;
            }
            else
            {
                // Without a licence, the details block is replaced by the not-registered notice
                // and the admin panel is hidden.
                rpbContent.Items[0].FindControl("licenseinfo").Visible = false;
                rpbContent.Items[0].FindControl("tblLicNotRegInfo").Visible = true;
                rpbContent.Items[2].Visible = false;
            }
            Label lblAdminInfo = ((Label)rpbContent.Items[0].FindControl("lblAdminInfo"));
            try
            {
                // These hidden fields let the admins footer name the computer when no licence
                // exists. If a call throws, the fields it had not yet set keep their earlier
                // value.
                hfMachine.Value = iInterface.GetInstalledMachineName();
                hfDomain.Value = iInterface.GetInstalledDomainName();
            }
            catch (Exception ex)
            {
                // The domain is the directory's answer; where none answers, its error is shown.
                lblAdminInfo.Text = ex.Message;
            }
            
            // Bound on every Initialize call, so the upgrade grid is refreshed after each AJAX
            // request as well.
            gridSupports.DataSource = dt;
            gridSupports.DataBind();
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void rgSupports_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Makes the clicked admin the only root. The GUID comes from the radio button's UserGuid
        /// attribute. Every flag in dictAddedAdmins is cleared, this one is set, and the licence is
        /// saved. Because the licence is re-read first, a GUID that is no longer in it gives No
        /// Record Found.
        /// </summary>
        protected void rbRootAdmin_CheckedChanged(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            RadioButton rbtnSender = (RadioButton)sender;
            string sGuid = rbtnSender.Attributes["UserGuid"];
            if (!string.IsNullOrEmpty(sGuid))
            {
                IEventAnalyzerInterface iInterface = RemotingClient.GetInstance().GetEventAnalyzer();
                LicenseSettings settings = LicenseSettings.GetClassFromXmlString(iInterface.GetRegisteredLicense());
                if (settings.dictAddedAdmins.ContainsKey(sGuid))
				{
                    // The keys are copied to an array first, because setting values while
                    // enumerating Keys makes the enumerator throw.
                    foreach (var guid in settings.dictAddedAdmins.Keys.ToArray<string>())
                        settings.dictAddedAdmins[guid] = false;
                    settings.dictAddedAdmins[sGuid] = true;

                    string errorMsg = string.Empty;
                    // The whole licence XML is sent, so all admin flags are saved together. On
                    // failure the service's error text is shown and the grid is not rebound.
                    if (iInterface.RegisterLicense(LicenseSettings.GetXmlLicenseElementAsStringFromClass(settings), out errorMsg))
                    {
                        ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = HelpMessages.AddAdminsSaveSuccessful;
                        ((RadGrid)rpbContent.Items[2].FindControl("rgAdmins")).Rebind();
                    }
                    else
                        ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = "Failed to Save Profile. ERROR: " + errorMsg;
                }
                else
                    ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = "No Record Found";

            }
            else
                ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = "No Record Found";

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Rebuilds the admin rows from the licence on each grid request. Each GUID is resolved by
        /// the service to a semicolon-separated string; part 0 becomes the user name and part 2 the
        /// login name.
        /// </summary>
        protected void rgAdmins_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            IEventAnalyzerInterface iInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            LicenseSettings settings = LicenseSettings.GetClassFromXmlString(iInterface.GetRegisteredLicense());
            DataTable dt = new DataTable();
            dt.Columns.Add("userName");
            dt.Columns.Add("loginName");
            // Holds the bool flag as text, "True" or "False".
            dt.Columns.Add("isRoot");
            dt.Columns.Add("guid");
            if (settings != null)
            {
                foreach (var obj in settings.dictAddedAdmins)
				{
                    string[] s = iInterface.GetUserDetailsFromGuid(obj.Key).Split(';');
                    // Entries with fewer than three parts are skipped; for example "a;b" splits
                    // into two parts and adds no row.
                    if (s.Length > 2)
                        dt.Rows.Add(new object[] { s[0], s[2], obj.Value.ToString(), obj.Key });
                }
            }
            ((RadGrid)sender).DataSource = dt;

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void rgAdmins_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (e.Item.ItemType == GridItemType.Footer)
            {
                GridFooterItem item = (GridFooterItem)e.Item;
                // The footer cell named RowSpan is widened across all cells so the message spans
                // the grid.
                item["RowSpan"].ColumnSpan = e.Item.Cells.Count;
                IEventAnalyzerInterface iInterface = RemotingClient.GetInstance().GetEventAnalyzer();
                LicenseSettings settings = LicenseSettings.GetClassFromXmlString(iInterface.GetRegisteredLicense());
                // The {0} slot gets one of four texts below, chosen by the licence.
                string msg = "Add new admin users from <span style=\"font-weight:bold;\">{0}</span> Account cases";
                if (settings != null)
                {
                    // An unlimited licence always offers the add link.
                    if (settings.IsUnlimitedAdminCount)
                    {
                        string val = @"<a href=""#"" onclick=""ShowDialog(null, 820, 120, 'browseADobjects.aspx', 'add'); return false;"">here</a>";
                        msg = string.Format(msg, val);
                    }
                    else
                    {
                        // Remaining slots. For example, 5 allowed with 3 added gives 2, so the add
                        // link shows with "used up 3". A count of zero allowed shows "No". A
                        // negative count, with more admins than allowed, also takes the last
                        // branch.
                        int count = settings.NoOfAdminCount - settings.dictAddedAdmins.Count;
                        if (settings.NoOfAdminCount == 0)
                            msg = string.Format(msg, "No");
                        else if (count == 0)
                        {
                            string computerName = string.Format("<span style=\"font-weight:bold;\">{0} - {1}</span>", settings.DomainName, settings.FullyQualifiedcomputerName);
                            string msg1 = string.Format("This license is applicable for <span style=\"font-weight:bold;\">{0}</span> administrative accounts on the computer {1} and it is already at its usage limit. If you would like to use it for other administrative accounts, uninstall and reinstall ElreVan Active Account Lockout Manager on that computer", settings.NoOfAdminCount, computerName);
                            msg = string.Format(msg, msg1);
                        }
                        else
                        {
                            string msg1 = string.Format(@"<a href=""#"" onclick=""ShowDialog(null, 820, 120, 'browseADobjects.aspx', 'add'); return false;"">here</a> (This license is applicable for {0} administrative accounts. You have used up {1} of them so far)", settings.NoOfAdminCount, settings.dictAddedAdmins.Count);
                            msg = string.Format(msg, msg1);
                        }
                    }
                }
                else
                {
                    // Uses the names Initialize last stored in the hidden fields.
                    string computerName = string.Format("<span style=\"font-weight:bold;\">{0} - {1}</span>", hfDomain.Value, hfMachine.Value);
                    string msg1 = string.Format("Register for ElreVan AD Account Lockout and Management tool. This license applies only to the computer <span style=\"font-weight:bold;\">{0}</span>.", computerName);
                    msg = string.Format(msg, msg1);
                }
                item["RowSpan"].Text = msg;
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Removes the admin whose GUID is the button's CommandArgument. It refuses to remove the
        /// last admin or the root. A GUID not in the licence changes nothing and shows no message.
        /// </summary>
        protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            ImageButton btnSender = (ImageButton)sender;
            IEventAnalyzerInterface iInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            LicenseSettings settings = LicenseSettings.GetClassFromXmlString(iInterface.GetRegisteredLicense());
            if (settings.dictAddedAdmins.ContainsKey(btnSender.CommandArgument))
			{
                if (settings.dictAddedAdmins.Count == 1)
                    ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = HelpMessages.AddAdminsDeleteError;
                else if (settings.dictAddedAdmins[btnSender.CommandArgument])
                    ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = HelpMessages.AddAdminsRootDeleteError;
                else
				{
                    // Only the parsed copy changes here; the removal takes effect when
                    // RegisterLicense saves the XML.
                    settings.dictAddedAdmins.Remove(btnSender.CommandArgument);
                    string errorMsg = string.Empty;
                    if (iInterface.RegisterLicense(LicenseSettings.GetXmlLicenseElementAsStringFromClass(settings), out errorMsg))
                    {
                        ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = HelpMessages.AddAdminsSaveSuccessful;
                        ((RadGrid)rpbContent.Items[2].FindControl("rgAdmins")).Rebind();
                    }
                    else
                        ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = "Failed to Save Profile. ERROR: " + errorMsg;
                }
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// The typed key goes to the same RegisterLicense call the admin handlers use with full
        /// licence XML. On success the AJAX handler is called directly with LicenseUpdated, which
        /// reloads the panels and shows the message.
        /// </summary>
        protected void btnRegisterLicense_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            string errorMsg = string.Empty;
            string key = ((TextBox)rpbContent.Items[0].FindControl("tbLicenseKey")).Text;
            if (RemotingClient.GetInstance().GetEventAnalyzer().RegisterLicense(key, out errorMsg))
                RadAjaxManager1_AjaxRequest(RadAjaxManager1, new AjaxRequestEventArgs("LicenseUpdated"));
            else
                ((Label)rpbContent.Items[0].FindControl("lblDisableLicenseInfo")).Text = string.Format(HelpMessages.GenericDisplayLabel, errorMsg);
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        /// <summary>
        /// Every AJAX request first re-runs Initialize, so the panels show the service's current
        /// licence, and then sets a message for the argument given. Page_Load has already applied
        /// the session flags for this request, so flags changed here affect panel visibility only
        /// from the next request.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            Initialize();
            // Both delete arguments rebind the admins grid and report in the admin panel's label.
            if (e.Argument.Equals("delSupport"))
            {
                ((RadGrid)rpbContent.Items[2].FindControl("rgAdmins")).Rebind();
                string msg = HelpMessages.SupportLicenseDeleteSuccessful;
                ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = string.Format(HelpMessages.GenericDisplayLabel, msg);
            }
            else if (e.Argument.Equals("delUpgrade"))
            {
                ((RadGrid)rpbContent.Items[2].FindControl("rgAdmins")).Rebind();
                string msg = HelpMessages.UpgradeLicenseDeleteSuccessful;
                ((Label)rpbContent.Items[2].FindControl("lblAddAdminErrorMessage")).Text = string.Format(HelpMessages.GenericDisplayLabel, msg);
            }
            else if (e.Argument.Equals("UpgradeLicenseAdded"))
            {
                string msg = HelpMessages.UpgradeLicenseUpdateSuccessful;
                ((Label)rpbContent.Items[1].FindControl("lblDisableUpgradeLicenseInfo")).Text = string.Format(HelpMessages.GenericDisplayLabel, msg);
            }
            
            // This check stands outside the chain above, but the arguments are distinct, so at
            // most one branch runs; an unknown argument only re-initializes.
            if (e.Argument.Equals("LicenseUpdated"))
            {
                ((RadGrid)rpbContent.Items[2].FindControl("rgAdmins")).Rebind();
                string msg = HelpMessages.LicenseUpdateSuccessful;
                ((Label)rpbContent.Items[0].FindControl("lblDisableLicenseInfo")).Text = string.Format(HelpMessages.GenericDisplayLabel, msg);
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
    }
}
