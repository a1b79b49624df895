/*
 * A Windows Forms user control in which an administrator picks a domain account with a directory
 * object picker, types its password, and has the pair checked against the domain. On load it
 * enables the inputs and fills the domain name from a directory search. Picking an account
 * replaces that domain name with one derived from the chosen object's path. It puts the account
 * name in the read-only box, stores the path in that box's Tag, and grants the account the
 * log-on-as-a-service right at once. Callers read SelectedUserName, Password, DomainName and the
 * ADsPath, and call ValidateCreateSelectUser to check the credentials.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ServiceProcess;
using ElreVan.DirectoryService;
using ElreVan.Utilities;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO.IsolatedStorage;

namespace ALASetup
{
    public class SelectUser : UserControl
    {
        #region designer

        private IContainer components;
        private Button btBrowse;
        private Label lbPassword;
        private Label lbUserName;
        private TextBox tbPassword;
        /// <summary>
        /// Read-only, so from the UI it is filled only by Browse, which also stores the ADsPath in
        /// its Tag.
        /// </summary>
        private TextBox tbUserName;
        private GroupBox groupBox1;
        private Label lbNotes;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, takes the notes text from the resource file, and hooks the Browse
        /// click and the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectUser));
            this.lbPassword = new Label();
            this.tbPassword = new TextBox();
            this.tbUserName = new TextBox();
            this.lbUserName = new Label();
            this.btBrowse = new Button();
            this.groupBox1 = new GroupBox();
            this.lbNotes = new Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new Point(32, 62);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new Size(56, 13);
            this.lbPassword.TabIndex = 3;
            this.lbPassword.Text = "Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new Point(93, 59);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new Size(256, 20);
            this.tbPassword.TabIndex = 4;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new Point(93, 30);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.ReadOnly = true;
            this.tbUserName.Size = new Size(256, 20);
            this.tbUserName.TabIndex = 1;
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.Location = new Point(32, 33);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new Size(60, 13);
            this.lbUserName.TabIndex = 0;
            this.lbUserName.Text = "UserName:";
            // 
            // btBrowse
            // 
            this.btBrowse.Location = new Point(355, 29);
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new Size(85, 21);
            this.btBrowse.TabIndex = 2;
            this.btBrowse.Text = "Browse...";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new EventHandler(this.btBrowse_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.tbPassword);
            this.groupBox1.Controls.Add(this.lbPassword);
            this.groupBox1.Controls.Add(this.btBrowse);
            this.groupBox1.Controls.Add(this.lbUserName);
            this.groupBox1.Controls.Add(this.tbUserName);
            this.groupBox1.Dock = DockStyle.Top;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(461, 98);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // lbNotes
            // 
            this.lbNotes.AutoSize = true;
            this.lbNotes.Location = new Point(26, 115);
            this.lbNotes.Name = "lbNotes";
            this.lbNotes.Size = new Size(407, 52);
            this.lbNotes.TabIndex = 1;
            this.lbNotes.Text = resources.GetString("lbNotes.Text");
            // 
            // SelectUser
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbNotes);
            this.Controls.Add(this.groupBox1);
            this.Name = "SelectUser";
            this.Size = new Size(461, 207);
            this.Load += new EventHandler(this.CreateorSelectUser_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region class variables

        string scopeforInfo = string.Empty;
        string scopeToSetRights = string.Empty;
        /// <summary>
        /// Filled at load from the directory search, overwritten by each Browse selection, and
        /// settable through DomainName; it is the domain passed to the credential check.
        /// </summary>
        string domainName = string.Empty;

        #endregion

        #region constructors/destructors

        /// <summary>
        /// public constructor
        /// </summary>
        public SelectUser()
        {
            InitializeComponent();
        }
        #endregion

        #region public/internal methods
        /// <summary>
        /// Resets All Controls
        /// </summary>
        public void ResetAllControls()
        {
            Tracer.LogEntrace();
            lbUserName.Enabled = true;
            tbUserName.Enabled = true;
            lbPassword.Enabled = true;
            tbPassword.Enabled = true;
            btBrowse.Enabled = true;
            Tracer.LogExit();
        }

        /// <summary>
        /// Intialize User container 
        /// </summary>
        void InitializeUserContainer()
        {
            Tracer.LogEntrace();

            string rootName = string.Empty;
            string rootPath = string.Empty;

            // Only the returned path is used: it is turned into a distinguished name and then into
            // a domain name. If the search finds nothing, the converters are given the empty path.
            FindUserContainer(out rootName, out rootPath);
            domainName = ActiveDirectoryUtility.GetDomainNameFromDN(ActiveDirectoryUtility.GetDNFromLDAPPath(rootPath, null, null));
            Tracer.LogExit();
        }

        /// <summary>
        /// Runs a single-result search that loads only the "name" property. It returns that entry's
        /// first name value and its path, and leaves both outputs empty when nothing is found.
        /// </summary>
        public static void FindUserContainer(out string name, out string path)
        {
            Tracer.LogEntrace();

            name = string.Empty;
            path = string.Empty;

            string searchRoot = "LDAP:";

            var ds = new System.DirectoryServices.DirectorySearcher("(objectClass=*)", new string[] { "name" });

            try
            {
                var aDomain = ds.FindOne();

                if (aDomain != null)
                {
                    Tracer.Log(searchRoot);

                    name = aDomain.Properties["name"][0].ToString();
                    path = aDomain.Path;
                }
            }
            finally
            {
                // Disposed after the result has been read, because the returned strings no longer
                // depend on the searcher.
                ds.Dispose();
            }
            Tracer.LogExit();
        }

        #endregion

        #region public/internal Properties

        /// <summary>
        /// Gets SelectedUserName
        /// </summary>
        public string SelectedUserName
        {
            get { return this.tbUserName.Text; }
            // Setting the name here changes only the text, not the Tag read by
            // GetSelectedUsersADsPath.
            set { this.tbUserName.Text = value; }
        }

        /// <summary>
        /// Get Selected User AdsPath
        /// </summary>
        /// <returns></returns>
        public string GetSelectedUsersADsPath()
        {
            Tracer.LogEntrace();
            Tracer.LogExit(tbUserName.Tag);
            // The Tag is set only by the Browse click, so this needs a selection made there first.
            return tbUserName.Tag.ToString();
        }

        /// <summary>
        /// Gets Entered Password
        /// </summary>
        public string Password
        {
            get
            {
                return this.tbPassword.Text;
            }
        }


        /// <summary>
        /// Sets Searching Scope
        /// </summary>
        public string ScopeforInfo
        {
            set
            {
                scopeforInfo = value;
            }
        }

        /// <summary>
        /// Sets Scope where UserName should have Read permission
        /// </summary>
        public string ScopeToSetRights
        {
            set
            {
                scopeToSetRights = value;
            }
        }

        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }

        /// <summary>
        /// Validate Create or Select UserName and Password
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool ValidateCreateSelectUser(out string message)
        {

            Tracer.LogEntrace();

            bool isValid = true;
            message = string.Empty;

            // The empty-name check comes first, so the domain check never runs without a user.
            // Otherwise the name, DomainName and Password go to
            // DomainUtility.IsADAuthenticatedUser, and a false result gives the second message.
            if (string.IsNullOrEmpty(SelectedUserName))
            {
                message = "Select User";
                isValid = false;
            }
            else if (!DomainUtility.IsADAuthenticatedUser(SelectedUserName, DomainName, Password))
            {
                message = "User is not a member of the Domain or invalid credentials. Please select another User";
                isValid = false;
            }

            // On any failure only the password is cleared, so the user must type it again while
            // the chosen account stays.
            if (!isValid)
                tbPassword.Text = string.Empty;

            Tracer.LogExit(isValid);

            return isValid;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Browse UserName
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btBrowse_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();

            //Use DSObjectPicker Component to browse the AD
            DSObjectPicker dsObjectPicker = new DSObjectPicker();
            //Disable MultiSelect
            dsObjectPicker.MultiSelect = false;
            //Set the ScopeAttribute
            dsObjectPicker.SetScope(2, DSObjectPicker.ScopeFilter.Domain);
            //Show the ADBrowser(=DSObjectPicker=AD Object Browser Dialog Box)
            dsObjectPicker.Show(Handle);

            // If the dialog is closed with no selection, nothing changes and any earlier account
            // stays in place.
            if (dsObjectPicker.SelectedObject != null && dsObjectPicker.SelectedObject.Count > 0)
            {
                // Deriving the domain from the chosen object's own path means the right-granting
                // and the later credential check use that account's domain, not the one found at
                // load.
                domainName = ActiveDirectoryUtility.GetDomainNameFromDN(ActiveDirectoryUtility.GetDNFromLDAPPath(dsObjectPicker.SelectedObject[0].ADsPath, null, null));
                Tracer.Log("Domain :{0}", domainName);

                // The right is granted here at selection time, before any password check. The
                // box's Text and Tag are filled only after SetLogOnAsAService returns, so an
                // exception there leaves the earlier account shown.
                string userName = GetAttributeValue(dsObjectPicker.SelectedObject[0].ADsPath, "samAccountName");

                //Set LogOnAsAService
                SetLogOnAsAService(domainName, userName);

                //Display the Selected Object in TextBox
                this.tbUserName.Text = userName;
                tbUserName.Tag = dsObjectPicker.SelectedObject[0].ADsPath;
                Tracer.Log("SelectedUserName ={0} ADsPath = {1}", userName, tbUserName.Tag);
            }

            Tracer.LogExit();
        }

        /// <summary>
        /// Get Attribute Value
        /// </summary>
        /// <param name="ldapPath"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static string GetAttributeValue(string ldapPath, string attributeName)
        {
            Tracer.LogEntrace(ldapPath,attributeName);
            string attributeValue = string.Empty;
            System.DirectoryServices.DirectoryEntry DE = new System.DirectoryServices.DirectoryEntry(ldapPath);
            // Reads the single Value of the attribute, so the object must have a value for it. The
            // entry binds with the current process's credentials.
            attributeValue = DE.Properties[attributeName].Value.ToString();
            DE.Dispose();
            Tracer.LogExit(attributeValue);
            return attributeValue;
        }

        /// <summary>
        /// Sets loginonasaservice as a Service
        /// </summary>
        /// <param name="userName"></param>
        public static void SetLogOnAsAService(string domainName, string userName)
        {
            Tracer.LogEntrace(domainName,userName);
            ElreVan.Security.LsaUtility lsaUtility = new ElreVan.Security.LsaUtility();
            // The account is named as domain, Constants.BackSlashString, then the sAMAccountName,
            // and it is given the SE_SERVICE_LOGON right.
            lsaUtility.SetRight(domainName + ElreVan.Common.Constants.BackSlashString + userName, ElreVan.Common.Constants.SE_SERVICE_LOGON);
            Tracer.LogExit();
        }

        /// <summary>
        /// /// Create or select user form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CreateorSelectUser_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            // Inputs are enabled first, then domainName gets its load-time value, so DomainName
            // has a value even before any Browse.
            ResetAllControls();
            InitializeUserContainer();
            Tracer.LogExit();
        }

        #endregion
    }

}
