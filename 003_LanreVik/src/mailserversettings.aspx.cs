/*---------------------------------------------------------------------------*/
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ElreVan.Utilities;
using GalneTro;
using ElreVanAccountLockoutAnalyzerInterface;
 
#endregion
/*---------------------------------------------------------------------------*/

namespace LanreVik
{
    public partial class mailserversettings : BasePage
    {
        /// <summary>
        /// Filled on every request by LoadHelpMessages and keyed by control ID name. It is public,
        /// so the markup can read it. Each request gets a new page instance, so the dictionary
        /// starts empty and the Add calls there do not hit duplicate keys, even on postback.
        /// </summary>
        public Dictionary<string, string> dicHelpMessages = new Dictionary<string, string>();
        /// <summary>
        /// Composite format string. On success, {0} receives the message that
        /// TestMailServerSettings returns through its ref argument.
        /// </summary>
        public string TestMessage = "Mail server settings tested successfully. {0}";

        /// <summary>
        /// Hides the base Master with a typed version. The cast only succeeds while the page runs
        /// under the Admin master, which is why it is read only when no Default query value is
        /// present.
        /// </summary>
        public new Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }
        #region page events        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();

            // When the Default parameter is absent, the page runs under its normal master, so the
            // tab selection is set on that master and on its own master. When the parameter is
            // present, Page_PreInit has swapped in dummy.Master and this block is skipped.
            if (string.IsNullOrEmpty(Request.QueryString[@"Default"]))// Coming from default.aspx
            {
                this.Master.SelectedTab = 1;
                this.Master.Master.SetSelectedTab = 3;
            }           
           
            // Stored settings are loaded only on the first request. On postback the user's edits
            // stay in the controls and are read by the button handlers.
            if(!this.Page.IsPostBack)
            {
                this.lblResult.Visible = false;
                LoadMailServerDatas();
            }
            // Runs on every request, postback included.
            LoadHelpMessages();

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
         void Page_PreInit(object sender, EventArgs e)
         {
             if (Constants.IsDebugEnabled) Tracer.LogEntrace();

             // The master page can only be changed during PreInit, so the Default check is made
             // here as well as in Page_Load.
             if (!string.IsNullOrEmpty(Request.QueryString[@"Default"]))// Coming from default.aspx
                 this.MasterPageFile = "~/dummy.Master";
             
             if (Constants.IsDebugEnabled) Tracer.LogExit();
         }
         /// <summary>
         /// Builds the settings object from the form controls. decimal.Parse throws on empty or
         /// non-numeric port or timeout text, so this must only be called after
         /// ValidiateMailServerData returns true, as both button handlers do.
         /// </summary>
         private MailServerData GetMailServerDatasFromUI()
         {
             if (Constants.IsDebugEnabled) Tracer.LogEntrace();
             MailServerData oMailDatas = new MailServerData();                      
             oMailDatas.UserName = this.tbUserName.Text;
             oMailDatas.Password = this.tbPassword.Text;
             oMailDatas.SMTPServer = this.tbMailServer.Text;
             oMailDatas.SMTPPort = decimal.Parse(this.tbPortAddress.Text);
             oMailDatas.TimeOut = decimal.Parse(this.tbTimeOut.Text);
             oMailDatas.UseSSL = this.cbUseSSL.Checked;
             oMailDatas.isHighPriority = this.cbHighPriority.Checked;
             if (Constants.IsDebugEnabled) Tracer.LogExit();
             return oMailDatas;
         }
         /// <summary>
         /// Checks the fields in a fixed order and stops at the first failure, so errorMessage
         /// holds a single message. It is empty when every check passes.
         /// </summary>
         private bool ValidiateMailServerData(out string errorMessage)
         {
             if (Constants.IsDebugEnabled) Tracer.LogEntrace();
             bool bValid = true;
             decimal dValue;
             errorMessage = string.Empty;

             if (string.IsNullOrEmpty(this.tbMailServer.Text))
             {
                 errorMessage = "SMTP Mail server cannot be empty";
                 bValid = false;
             }
             else if (string.IsNullOrEmpty(this.tbPortAddress.Text))
             {
                 errorMessage = "SMTP Mail Port cannot be empty ";
                 bValid = false;
             }
             else if (!decimal.TryParse(this.tbPortAddress.Text, out dValue))
             {
                 errorMessage = "SMTP Mail Port must be a number";
                 bValid = false;
             }
             else if (!decimal.TryParse(this.tbTimeOut.Text, out dValue))
             {
                 errorMessage = "Timeout must be a number";
                 bValid = false;
             }
             else if (!IsValidMailID(this.tbUserName.Text))
             {
                 errorMessage = "User Name cannot be empty ";
                 bValid = false;
             }
             else if (string.IsNullOrEmpty(this.tbPassword.Text))
             {
                 errorMessage = "Password cannot be empty";
                 bValid = false;
             }
             else
               bValid = true;

             if (Constants.IsDebugEnabled) Tracer.LogExit(bValid);
             return bValid;
         }
         /// <summary>
         /// Returns false for null or empty input; otherwise returns whether the whole string
         /// matches the pattern.
         /// </summary>
         private static bool IsValidMailID(string mailAddress)
         {
             if (Constants.IsDebugEnabled) Tracer.LogEntrace();
             bool isValid = true;
             //Validation by way of reg ex
             string pattern = (@"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z\-\%])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
             System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(pattern);

             if (string.IsNullOrEmpty(mailAddress) || !(reg.IsMatch(mailAddress)))
                 isValid = false;
             if (Constants.IsDebugEnabled) Tracer.LogExit(isValid);
             return isValid;
         }
        private void LoadHelpMessages()
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            this.dicHelpMessages.Add(ControlIDs.tbMailServer.ToString(), HelpMessages.MailServer);
            this.dicHelpMessages.Add(ControlIDs.tbPortAddress.ToString(), HelpMessages.MailPort);
            this.dicHelpMessages.Add(ControlIDs.tbTimeOut.ToString(), HelpMessages.MailTimeout);
            this.dicHelpMessages.Add(ControlIDs.tbUserName.ToString(), HelpMessages.MailUserName);
            this.dicHelpMessages.Add(ControlIDs.tbPassword.ToString(), HelpMessages.MailPassword);
            this.dicHelpMessages.Add(ControlIDs.cbUseSSL.ToString(), HelpMessages.MailSSL);
            this.dicHelpMessages.Add(ControlIDs.cbHighPriority.ToString(), HelpMessages.MailPriority);
            this.dicHelpMessages.Add(ControlIDs.btnTestSettings.ToString(), HelpMessages.MailTest);
            this.dicHelpMessages.Add(ControlIDs.btnSaveSettings.ToString(), HelpMessages.MailSave);
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
         private void LoadMailServerDatas()
        {
           if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            string errMessage = string.Empty;
          
            // Returns null when no settings are available; the form then keeps the values it was
            // rendered with.
            MailServerData oMailDatas = LockoutLogonFailureGenerator.LoadMailServerSettingsData(ref errMessage);

           if (oMailDatas != null)
           {
               this.tbUserName.Text = oMailDatas.UserName;
               // Setting the value attribute as well as Text lets the stored password reach the
               // browser even when the box is in password mode, where Text alone is not written
               // out.
               this.tbPassword.Attributes["value"] = oMailDatas.Password;
               this.tbPassword.Text = oMailDatas.Password;
               this.tbMailServer.Text = oMailDatas.SMTPServer;
               this.tbPortAddress.Text = oMailDatas.SMTPPort.ToString();
               this.tbTimeOut.Text = oMailDatas.TimeOut.ToString();
               this.cbHighPriority.Checked = oMailDatas.isHighPriority;
               this.cbUseSSL.Checked = oMailDatas.UseSSL;
           }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
        #endregion // page events   
        #region button events
        protected void btnTestSettings_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            string errMessage = string.Empty;
            // Made visible here because Page_Load hides it only on the first request.
            this.lblResult.Visible = true;

            // Validation runs first so GetMailServerDatasFromUI can parse without throwing. A
            // validation message is shown through the same failure format as a failed test.
            if (ValidiateMailServerData(out errMessage))
            {
                MailServerData oMailDatas = GetMailServerDatasFromUI();

                if (LockoutLogonFailureGenerator.TestMailServerSettings(oMailDatas, ref errMessage))
                {
                    // Color.Empty restores the label's default colour after a previous red error.
                    this.lblResult.ForeColor = System.Drawing.Color.Empty;
                    lblResult.Text = string.Format(TestMessage, errMessage);
                }
                else
                {
                    this.lblResult.ForeColor = System.Drawing.Color.Red;
                    lblResult.Text = string.Format(ErrorMessages.MAIL_SERVERSETTINGS_TEST_FAILED, errMessage);
                }
                    
                     
            }
            else
            {
                this.lblResult.ForeColor = System.Drawing.Color.Red;
                lblResult.Text = string.Format(ErrorMessages.MAIL_SERVERSETTINGS_TEST_FAILED,  errMessage);
            }

            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
        protected void btnSaveSettings_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            string errMessage = string.Empty;
            this.lblResult.Visible = true;

            // Follows the same flow as the test handler: validate, read the form, then pass the
            // object to SaveMaileServerSettingsData and show its ref message in the success or
            // failure format.
            if (this.ValidiateMailServerData(out errMessage))
            {
                MailServerData oMailDatas = GetMailServerDatasFromUI();

                if (LockoutLogonFailureGenerator.SaveMaileServerSettingsData(oMailDatas, ref errMessage))
                {
                    this.lblResult.ForeColor = System.Drawing.Color.Empty;
                    lblResult.Text = string.Format(ErrorMessages.MAIL_SERVERSETTINGS_STORE_SUCCESS, errMessage);
                }
                else
                {
                    this.lblResult.ForeColor = System.Drawing.Color.Red;
                    lblResult.Text = string.Format(ErrorMessages.MAIL_SERVERSETTINGS_STORE_FAILED, errMessage);
                }


            }
            else
            {
                this.lblResult.ForeColor = System.Drawing.Color.Red;
                lblResult.Text = string.Format(ErrorMessages.MAIL_SERVERSETTINGS_STORE_FAILED, errMessage);
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
        #endregion   // button events
    }
}
