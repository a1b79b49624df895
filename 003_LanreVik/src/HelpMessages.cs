/*
 * Holds fixed help texts for the settings pages, each a static read-only property that returns an
 * HTML fragment joined from string literals. Every fragment is an h4 heading followed by an
 * unordered list, grouped into mail, DC, lockout and license settings. Nothing here keeps state or
 * checks input, so any value a text names, such as a port or a timeout range, is wording only. The
 * logon failure grid shows LicenseProductRegister in its command item when the session has no
 * valid license.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace LanreVik
{
    /// <summary>
    /// Contains help messages gets loaded by help icon click events.
    /// </summary>
    public class HelpMessages
    {
        #region Configuration
        #region Mail
        /// <summary>
        /// Help message for mail server setting.
        /// </summary>
        public static string MailServer
        {
            // The fragment is inserted as markup, so every tag opened in it must close in it; this
            // one holds two lists, one for the server fields and one for the two kinds of mail
            // sent.
            get
            {
                return "<h4>Setting SMTP Server details for mail notifications:</h4>" + 
                       "<ul>" + 
                       "<li>Let as know your <strong>SMTP Server</strong>(e.g. box.domainname.com), <strong>Port</strong> (e.g. 25), <strong>User Name</strong>(e.g. yourinbox@domainname.com) and <strong>Password</strong> details.</li>" +
                       "</ul>" + 
                       "<h4>Mails from:</h4>" + 
                       "<ul>" + 
                       "<li><strong>Test mail</strong> - Mail will be send to configured mail id while validating the mail settings using 'Test Mail' button.</li>" +
                       "<li><strong>Notification mail</strong> - Mail will be send to information configured in<strong>Target Mail ID</strong> while notifiying the account lockouts.</li>" +
                       "</ul>";
            }
        }

        /// <summary>
        /// Help message for mail port setting.
        /// </summary>
        public static string MailPort
        {
            // Port 25 is named as the usual value; this class does not check or supply the port,
            // it only describes it.
            get
            {
                return "<h4>Setting Port details for SMTP Server:</h4>" +
                    "<ul>" + 
                    "<li>Enter the Port number to which SMTP client has to connect to get mailing service.</li>" +
                    "<li>Generally SMTP Server runs at port 25.</li>" +
                    "</ul>";
            }
        }

        /// <summary>
        /// Help message for mail user name.
        /// </summary>
        public static string MailUserName
        {
            // Tells the user the name given here is the one used when sending; the list has two
            // items under one heading.
            get
            {
                return "<h4>Setting User Name for SMTP Server:</h4>" +
                "<ul>" + 
                "<li>User Name of the SMTP Server.</li>" +
                "<li>This user name will be used while sending mails.</li>" +
                "</ul>";
            }
        }

        /// <summary>
        /// Help message for mail password.
        /// </summary>
        public static string MailPassword
        {
            // Shortest of the mail fragments after Save: one heading and a single list item about
            // the password.
            get
            {
                return "<h4>Setting password for the User Name:</h4>" +
                        "<ul>" + 
                        "<li>Password of the User Name of SMTP Server.</li>" +
                        "</ul>";
            }
        }

        /// <summary>
        /// Help message for SSL.
        /// </summary>
        public static string MailSSL
        {
            // Explains the two values of the SSL setting, true to connect to the server over SSL
            // and false to connect without it.
            get { return "<h4>This lets the SMTP client use different mechanism for authentication of the sender.</h4>" +
     "<ul>" +
     "<li>Value of <strong>true</strong> means that the SSL should be used to connect to SMTP Server.</li>" +
     "<li>Value of <strong>false</strong> means that the SSL is not required to connect to SMTP Server</li>" +
     "</ul>"; }
        }

        /// <summary>
        /// Help message for proirity.
        /// </summary>
        public static string MailPriority
        {
            // Lists the three priority values, High, Normal and Low, and matches each to a place
            // in the sending queue as the text describes.
            get
            {
                return "<h4>Setting mail proirity to every mail message is sending.</h4>" +
    "<ul>" +
    "<li>Value of <strong>High</strong> means that the Mail Message has to be put on the top of the queue while being sent.</li>" +
    "<li>Value of <strong>Normal</strong> means that the Mail Message has to be sent as normal order of putting in the queue.</li>" +
    "<li>Value of <strong>Low</strong> means that the Mail Message has to be put at the bottom of the queue while being sent.</li>" +
    "</ul>";
            }
        }

        /// <summary>
        /// Help message for test button.
        /// </summary>
        public static string MailTest
        {
            // States that the test mail goes to the configured from address, so the text assumes
            // the server settings are filled in before the button is used.
            get
            {
                return "<h4>Validating the SMTP Server settings:</h4>" +
    "<ul>" +
    "<li>Click <strong>'Test Mail'</strong> button after configuring the SMTP Server to validate with configured information.</li>" +
    "<li>This will send a mail to the configured mail id <strong>\"From mail address\"</strong> that will give you the confirmation of the SMTP Server settings.</li>" +
    "</ul>";
            }
        }

        /// <summary>
        /// Help message for save bitton.
        /// </summary>
        public static string MailSave
        {
            // One heading and one list item; the button name in quotes must match the button's
            // visible label for the help to make sense.
            get
            {
                return "<h4>Saving the SMTP Server settings:</h4>" +
"<ul>" +
"<li>Click <strong>'Save'</strong> button to save the settings.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for timeout.
        /// </summary>
        public static string MailTimeout
        {
            // The range of 5 to 180 seconds exists only as text; nothing in this class enforces
            // it, so a change to the allowed range has to be mirrored here by hand.
            get
            {
                return "<h4>Setting time out value for SMTP Server connection:</h4>" +
"<ul>" +
"<li>Enter the <strong>'Time Out '</strong> value in seconds to connect with SMTP Server.</li>" +
"<li>Value from <strong>5(five)</strong> to <strong>180(Hundred and Eighty)</strong> can be set as time out value.</li>" +
"</ul>";
            }
        }
        #endregion
        #region DC Setting
        /// <summary>
        /// Help message for available list box.
        /// </summary>
        public static string DCSettingAvailaleDCs
        {
            // Uses i tags for the direction hints, right for Available and left for Not to Use, so
            // the wording must follow the page layout if the boxes move.
            get
            {
                return "<h4>Available DCs List Box:</h4>" +
"<ul>" +
"<li>This list displays the DCs that has joined in the forest where tool got run.</li>" +
"<li>DCs which are used for machine account lockout analysis is moved from Available DCs list <i>(to right)</i> to Not to Use DCs list <i>(to left)</i>.</li>" +
"<li>This helps user to setup configuration based on specific worker thread settings.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Not to Use list box.
        /// </summary>
        public static string DCSettingNotToUseDCs
        {
            // Paired with the Available DCs text; both say the boxes list DCs joined in the forest
            // where the tool runs.
            get 
            { 
                return "<h4>Not to Use DCs List Box:</h4>" +  
    "<ul>" + 
    "<li>DCs which are used for machine account lockout analysis are listed. </li>" +  
    "<li>This list also displays DCs that has joined in the forest where tool got run.</li>" +  
    "<li>This helps user to setup configuration baesd on DC type and functioning.</li>" + 
    "</ul>";
            }
        }

        /// <summary>
        /// Help message for test DC text box.
        /// </summary>
        public static string DCSettingTestDC
        {
            // Asks for the base DC name without the connection status shown in both lists, so the
            // entry must be typed without that suffix.
            get
            {
                return "<h4>Test DC:</h4>" +
    "<ul>" +
    "<li>This is used to verify proper connectivity to the DC to which DC locator connecting to.</li>" +
    "<li>This should be of <i>base DC name without Connection Status</i> that is displayed in Available DCs & Not to Use DCs list.</li>" +
    "</ul>";
            }
        }

        /// <summary>
        /// Help message for Move to not to use DCs button.
        /// </summary>
        public static string DCSettingMoveToNotToUse
        {
            // Built from several literals joined with +, yet renders as one list item; N is the
            // status text says a DC shows after this move.
            get
            {
                return "<h4>Move to '<strong>Not to Use DCs</strong>' button:</h4>" +
"<ul>" +
"<li>DCs selected in <i>Available DCs list</i> will get moved to <i>Not to Use DCs list</i> when invoked this button click.</li>" +
"<li>When moved to 'Not to Use DCs List '" + " the <i>Connection Status</i>" + " will be shown as " + "<i>N</i>." + "</li>" +
"<li>When saved, the moved DCs will be ignored from available list and get saved in configuration file.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Move to available DCs button.
        /// </summary>
        public static string DCSettingMoveToAvailable
        {
            // Mirror of the previous fragment for the reverse move, with A as the shown status.
            get
            {
                return "<h4>Move to '<strong>Available DCs</strong>' button:</h4>" +
"<ul>" +
"<li>DCs selected in <i>Not to Use DCs list</i> will get moved to <i>Available </i>DCs list when invoked this button click.</li>" +
"<li>When moved to '<i>Available DCs List</i> the <i>Connection Status</i>" + " will be shown as " + "<i>A</i>." + "</li>" +
"<li>When saved, the moved DCs will be considered by tool while analyzing and get saved in configuration file.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Save button.
        /// </summary>
        public static string DCSettingSave
        {
            // States that saving writes the DC settings to the file the analyzer reads while
            // analyzing.
            get
            {
                return "<h4>'<strong>Save</strong>' button:</h4>" +
"<ul>" +
"<li>This button will save the configuration information.</li>" +
"<li>Configuration data is saved into the file used by lockout analyzer tool to read DC settings while analyzing.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Cancel button.
        /// </summary>
        public static string DCSettingCancel
        {
            // States that Cancel drops unsaved moves and shows the configuration as it stood when
            // the page loaded.
            get
            {
                return "<h4>'<strong>Cancel</strong>' button:</h4>" +
"<ul>" +
"<li>DCs that are processed in <i>Available DCs list</i> and <i>Not to Use DCs list</i> will be discarded.</li>" +
"<li>DC Configuration information displayed is the current configuration were it got loaded when web page got loaded.</li>" +
"</ul>";
            }
        }
        #endregion
        #region Lockout Setting
        /// <summary>
        /// Help message for Automatic Unlock feature.
        /// </summary>
        public static string LockoutAutomaticUnlock
        {
            // Warns that the service must be restarted for a change to take effect and that the
            // tool needs domain admin rights.
            get
            {
                return "<h4><strong>Unlocking of Account</strong> feature:</h4>" +
    "<ul>" +
    "<li>Disabling/Un-Checking this check box will disable the lock out account unlocking feature.</li>" +
    "<li>Need to stop and start the tool service <i>(ElrevanLockoutMonitorService)</i> to make this take effect.</li>" +
    "<li>Tool need to run <i>\"as specific domain admin\"</i> to have the privilege to custom lockout settings/</li>" +
    "</ul>";
            }
        }

        /// <summary>
        /// Help message for Enable Mail notification feature.
        /// </summary>
        public static string LockoutEnableMailNotification
        {
            // Same three-item layout as the unlock text, with the restart and domain admin notes
            // repeated for mail notification.
            get
            {
                return "<h4><strong>Enable Mail Notification</strong> feature:</h4>" +
"<ul>" +
"<li>Disabling/Un-Checking this check box will disable the mail notification feature for account lockouts.</li>" +
"<li>Need to stop and start the tool service <i>(ElrevanLockoutMonitorService)</i> to make this take effect.</li>" +
"<li>Tool need to run <i>\"as specific domain admin\"</i> to have the privilege to custom lockout settings/</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Target mail id's.
        /// </summary>
        public static string LockoutTargetMailIDs
        {
            // Names the subject line of notification mail and says the mail tab's server settings
            // must be in place before adding target addresses.
            get
            {
                return "<h4>'<strong>Target Mail ID</strong>' multi line text box:</h4>" +
"<ul>" +
"<li>Lets specify the mail addresses that need to be notified on locked out accounts.</li>" +
"<li>Proper SMTP Server settings need to be done before setting up the target mail addresses under the mail tab.</li>" +
"<li><strong>Mail Subject</strong> will be 'Account lockout alert' and <strong>Mail Body</strong> will be the locked out account details.</li>" +
"</ul>";
            }
        }
        #endregion
        #region License
        /// <summary>
        /// Help message for Register button for product registration.
        /// </summary>
        public static string LicenseProductRegister
        {
            // The first item nests a second list inside its li, so the closing "</ul>" and "</li>"
            // pair must stay in this order; the trial is stated as one month.
            get
            {
                return "<h4><strong>Register</strong> tool after month of trial usage:</h4>" +
"<ul>" +
"<li>You can done this by entering a valid <strong>'Product Key'</strong> and clicking on <strong>'Register'</strong> button.<ul>" +
"<li>'Product Key' given to you.</li>" +
"</ul>" +
"</li>" +
"<li>Product usage is <strong>limited</strong> to 1 month.</li>" +
"<li>Full version need to be bought to extend the tool usage.For more details, '<strong>Please Click Here</strong>'.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Product Info tab to list License availability.
        /// </summary>
        public static string LicenseProductinfo
        {
            // The status item holds a nested list of three license kinds, closed by "</ul></li>"
            // before the outer list ends.
            get
            {
                return "<h4><strong>Product Info</strong> tab has product information you are using:</h4>" +
"<ul>" +
"<li><strong>Product Name</strong> - <strong>Name of the tool.</strong>" +
"</li>" +
"<li><strong>Version Information</strong> - <strong>Version of the tool</strong>.</li>" +
"<li><strong>Status</strong> - <strong>Free License/Full License/Support License are the info of your product.</strong>.<ul>" +
"<li><strong>Free License</strong> - <strong>Your trial license information indicating your days remaining of 1 month if it counts down to '0' it 'Support's is disabled</strong>.</li>" +
"<li><strong>License</strong> key also called <strong>Support Key</strong> links you to exclusive customer only resources. It means that you will not be able to get the correct account lockout analysis and will not get any support.</li>" +
"<li><strong>Full version</strong> is the one that you may never see unless you buy full software.</li>" +
"</ul></li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Register button for Support registration.
        /// </summary>
        public static string LicenseSupportRegister
        {
            // Same nested layout as the product register text, with a support key instead of a
            // product key and three nested items.
            get
            {
                return "<h4><strong>Register</strong> tool for getting Support after month of trial usage:</h4>" +
"<ul>" +
"<li>You can done this by entering a valid <strong>'Support Key'</strong> and clicking on <strong>'Register'</strong> button.<ul>" +
"<li>You can get support key by buying tool to ElreVan Technologies.</li>" +
"<li><strong>'Support Key'</strong> given to you.</li>" +
"</ul>" +
"</li>" +            
"<li>Product usage <strong>unlimited</strong> to Support Key.</li>" +
"<li>Exclusice support is provided. For more details, '<strong>Please Click Here</strong>'.</li>" +
"</ul>";
            }
        }

        /// <summary>
        /// Help message for support of the product.
        /// </summary>
        public static string LicenseSupport
        {
            // A single outer item wraps a nested list of three support benefits; the final outer
            // close follows after an empty line of code.
            get
            {
                return "<h4><strong>Support Key</strong> will give you access to our exclusive support.</h4>" +
"<ul>" +
"<li>Support Key will provide benifits:<ul>" +
"<li>24x7 Technical support to tool operations and functionalities.</li>" +
"<li>24x7 Technical support for Active Directory migrations/transitions.</li>" +
"<li>Online resources for checking yearly license details.</li>" +
"</ul>" +
"</li>" +
  
"</ul>";
            }
        }

        /// <summary>
        /// Help message for Add Admins button for Administrator account registration.
        /// </summary>
        public static string LicenseAddAdmins
        {
            // Two list items describing the Account Key and the Add Admins button; the blank lines
            // between them add no markup.
            get
            {
                return "<h4>'<strong>Add Admins</strong>' button help you to add merged administrative account:</h4>" +
"<ul>" +
"<li>You can get kind of merged admin account by buying tool to ElreVan Technologies.</li>" +
"<li>You can done this by entering the <strong>'Account Key'</strong> given to you and clicking on '<strong>Add Admins</strong>' button.</li>" +


"</ul>";
            }
        }

        /// <summary>
        /// Help message for Register button for product registration.
        /// </summary>
        public static string LicenseAdminsRegister
        {
            // Same nested layout as the other register texts, here for an Account Key that creates
            // new admin accounts.
            get
            {
                return "<h4><strong>Register</strong> tool to create new independent administrative accounts:</h4>" +
"<ul>" +
"<li>You can done this by entering a valid <strong>'Account Key'</strong> and clicking on <strong>'Register'</strong> button.<ul>" +
"<li><strong>'Account Key'</strong> given to you.</li>" +
"</ul>" +
"</li>" +
"<li>You can get this License key by buying Tool from ElreVan Technologies.</li>" +  
"</ul>";
            }
        }

        /// <summary>
        /// Help message on people with administrative privilages.
        /// </summary>
        public static string LicenseAdmins
        {
            // Four items saying admin accounts can be added only with an Account Key, entered in
            // the Add Admins box and confirmed with Register.
            get
            {
                return "<h4><strong>Admin</strong> tab lists users with administrative privilages.</h4>" +
"<ul>" +
"<li>You can add administrative task accounts only if you have <strong>'Account Key'</strong>. </li>" +
"<li>You can get this key by buying Tool from ElreVan Technologies.</li>" +
"<li>Buy purchasing merged administrative accounts you can get an add on facility to increase no.of administrators.</li>" +
"<li>Using <strong>'Account Key'</strong> you can get an independent account by add it to <strong>'Add Admins'</strong> textbox and click on <strong>'Register'</strong> button.</li>" +
"</ul>";
            }
        }
        #endregion
        #endregion

        #region License results
        public static string AddAdminsSaveSuccessful
        {
            get { return "The administrators were saved successfully."; }
        }

        public static string AddAdminsDeleteError
        {
            get { return "The last administrator cannot be deleted."; }
        }

        public static string AddAdminsRootDeleteError
        {
            get { return "The root administrator cannot be deleted."; }
        }

        public static string SupportLicenseDeleteSuccessful
        {
            get { return "The support licence was deleted successfully."; }
        }

        public static string UpgradeLicenseDeleteSuccessful
        {
            get { return "The upgrade licence was deleted successfully."; }
        }

        public static string UpgradeLicenseUpdateSuccessful
        {
            get { return "The upgrade licence was updated successfully."; }
        }

        public static string LicenseUpdateSuccessful
        {
            get { return "The licence was updated successfully."; }
        }

        /// <summary>
        /// Wraps a result message for the licence page's labels.
        /// </summary>
        public static string GenericDisplayLabel
        {
            get { return "<span>{0}</span>"; }
        }
        #endregion

    }
}
