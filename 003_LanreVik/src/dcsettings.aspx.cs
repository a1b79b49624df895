/*
 * Lets an administrator split one domain's controllers into those the analyzer uses and those it
 * must skip. It tests a single controller and saves the skip list. The domain comes from
 * Session["selectedScopedomainName"]. Both list boxes are filled from the remoting service on the
 * first request only; later requests move items between them on the page. Saving sends the whole
 * "not to use" list back to the service, and the service reports success or an error message
 * through a ref argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElreVanAccountLockoutAnalyzerInterface;
using Telerik.Web.UI;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class dcsettings : BasePage
    {
        #region Included Controls

        /// <summary>
        /// Hides the inherited Master with a typed one; the page therefore has to run under the
        /// Admin master page, or the cast throws InvalidCastException.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        #endregion

        #region Exposed Items

        /// <summary>
        /// Maps a control ID to its help text; a new instance exists per request, so
        /// LoadHelpMessages can add the same keys on every load without duplicate-key errors.
        /// </summary>
        public Dictionary<string, string> dicHelpMessages = new Dictionary<string, string>();
        #endregion


        /// <summary>
        /// Stays empty when the session holds no domain, and that empty name is then passed to
        /// every service call.
        /// </summary>
        public string selectedScopedomainName = string.Empty;

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();


            if (Session["selectedScopedomainName"] != null)
                selectedScopedomainName = Session["selectedScopedomainName"].ToString();

            // Loading only on the first request keeps the user's unsaved moves from being
            // overwritten by the stored lists on each postback.
            if (!Page.IsPostBack)
            {
                InitializeAvailableDomainControllers();

                InitializeNotToUseDomainControllers();
            }

            // Each move button needs a selection in its source list: btnRight and btnTest act on
            // the available list, btnLeft on the "not to use" list.
            btnLeft.Enabled = rlbDCsNotToUse.SelectedIndex > -1;
            btnRight.Enabled = rlbAvailableDCs.SelectedIndex > -1;
            btnTest.Enabled = rlbAvailableDCs.SelectedIndex > -1;

            // Sets the selected tab on both this page's master and that master's own master.
            Master.SelectedTab = 2;
            Master.Master.SetSelectedTab = 3;

            // Runs on every request, postbacks included, so the help dictionary is always filled
            // before rendering.
            LoadHelpMessages();
            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }



        protected void btnCancel_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Drops the unsaved moves and reloads both lists as stored.
            rlbAvailableDCs.Items.Clear();
            rlbDCsNotToUse.Items.Clear();
            InitializeAvailableDomainControllers();

            InitializeNotToUseDomainControllers();

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }


        /// <summary>
        /// Appends to the list without clearing it, so it must run only once per fresh list box.
        /// </summary>
        private void InitializeAvailableDomainControllers()
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            IEventAnalyzerInterface EventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            //Load the Available domain controllers
            List<string> AvailableDCs = EventAnalyzerInterface.GetDomainControllersToUse(selectedScopedomainName);
            RadListBoxItem tempItem;
            foreach (string dc in AvailableDCs)
            {
                tempItem = new RadListBoxItem(dc);
                // Each list has its own icon; moved items carry their icon with them, so a
                // controller keeps the icon of the list it was loaded into.
                tempItem.ImageUrl = "~/Images/Container-Domain_min.png";
                rlbAvailableDCs.Items.Add(tempItem);
            }

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        private void InitializeNotToUseDomainControllers()
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            IEventAnalyzerInterface EventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            //Load the domain controllers not to use
            List<string> NotToUseDomainControllers = EventAnalyzerInterface.GetNotToUseDomainController(selectedScopedomainName);

            RadListBoxItem tempItem;
            foreach (string dc in NotToUseDomainControllers)
            {
                tempItem = new RadListBoxItem(dc);
                tempItem.ImageUrl = "~/Images/domainUser_min.png";
                rlbDCsNotToUse.Items.Add(tempItem);
            }
            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        protected void btnTest_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            string error = string.Empty;
            lblResult.Text = string.Empty;
            IEventAnalyzerInterface EventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            // Tests the first selected available controller; the service fills error by ref, and
            // that text is placed in front of either result message.
            if (EventAnalyzerInterface.TestingDC(selectedScopedomainName, rlbAvailableDCs.SelectedItem.Text, out error))
                lblResult.Text = String.Format("{0} responded successfully", error);

            else
                lblResult.Text = String.Format("{0} could not be reached. This Domain Controller will not be used", error);


            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        protected void btnRight_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Indices are handled in descending order so removing an item never shifts the ones
            // still to be removed: selected {1, 3} becomes {3, 1}, and item 3 is removed before
            // item 1.
            int[] selectedIndicies = rlbAvailableDCs.GetSelectedIndices();

            // The move happens only while at least one controller would remain available;
            // selecting every item does nothing.
            if (rlbAvailableDCs.GetSelectedIndices().Length < rlbAvailableDCs.Items.Count)
            {
                selectedIndicies = selectedIndicies.Reverse().ToArray();

                RadListBoxItem temp;
                foreach (int index in selectedIndicies)
                {
                    // A new item is built from the old one's text and icon and appended to the end
                    // of the target list; the original is then removed from the source.
                    temp = new RadListBoxItem();
                    temp.Text = rlbAvailableDCs.Items[index].Text;
                    temp.ImageUrl = rlbAvailableDCs.Items[index].ImageUrl;
                    rlbDCsNotToUse.Items.Add(temp);
                    rlbAvailableDCs.Items.Remove(rlbAvailableDCs.Items[index]);
                }
                // Nothing stays selected in the available list after the move, so the buttons that
                // act on a selection are turned off.
                btnRight.Enabled = false;
                btnTest.Enabled = false;
            }
            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }


        protected void btnLeft_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            // Moves controllers back to the available list in descending index order, for the same
            // reason as btnRight_Click, and has no minimum-count check.
            int[] selectedIndicies = rlbDCsNotToUse.GetSelectedIndices();
            {
                selectedIndicies = selectedIndicies.Reverse().ToArray();

                RadListBoxItem temp;
                foreach (int index in selectedIndicies)
                {
                    temp = new RadListBoxItem();
                    temp.Text = rlbDCsNotToUse.Items[index].Text;
                    temp.ImageUrl = rlbDCsNotToUse.Items[index].ImageUrl;
                    rlbAvailableDCs.Items.Add(temp);
                    rlbDCsNotToUse.Items.Remove(rlbDCsNotToUse.Items[index]);
                }
                btnLeft.Enabled = false;
            }
            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }


        /// <summary>
        /// Builds the list to save from the "not to use" list box in display order, so it reflects
        /// unsaved moves made on the page.
        /// </summary>
        private List<string> GetNotToUserDCs()
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            List<string> NotToUseDomainControllers = new List<string>();

            foreach (RadListBoxItem Item in rlbDCsNotToUse.Items)
                NotToUseDomainControllers.Add(Item.Text);

            if (Constants.IsDebugEnabled)
                Tracer.LogExit(NotToUseDomainControllers);

            return NotToUseDomainControllers;
        }

        private void LoadHelpMessages()
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            dicHelpMessages.Add("rlbAvailableDCs", HelpMessages.DCSettingAvailaleDCs);
            dicHelpMessages.Add("rlbDCsNotToUse", HelpMessages.DCSettingNotToUseDCs);
            dicHelpMessages.Add("btnLeft", HelpMessages.DCSettingMoveToNotToUse);
            dicHelpMessages.Add("btnRight", HelpMessages.DCSettingMoveToAvailable);
            dicHelpMessages.Add("btnTest", HelpMessages.DCSettingTestDC);
            dicHelpMessages.Add("btnSave", HelpMessages.DCSettingSave);
            dicHelpMessages.Add("btnCancel", HelpMessages.DCSettingCancel);
            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
                Tracer.LogEntrace();

            IEventAnalyzerInterface EventAnalyzerInterface = RemotingClient.GetInstance().GetEventAnalyzer();
            string msg = string.Empty;
            lblResult.Text = string.Empty;
            // On success the service's message is replaced with a fixed confirmation shown in
            // green; on failure the message the service returned is shown as is.
            if (EventAnalyzerInterface.SaveNotToUseDomainControllers(selectedScopedomainName, GetNotToUserDCs(), out msg))
            {
                msg = "Settings saved successfully.";
                lblResult.Text = String.Format("<font color=green>{0}</font>", msg);
            }
            else
                lblResult.Text = String.Format("{0}", msg);

            if (Constants.IsDebugEnabled)
                Tracer.LogExit();
        }
        #endregion
    }
}
