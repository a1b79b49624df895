/*
 * Runs a step-by-step setup wizard in which all pages are user controls stacked in one panel and
 * only one is visible at a time. The Next and Back handlers find the current page by testing each
 * page's Visible flag in a fixed order, then hide it and call a helper that shows the next page
 * and sets the header and description labels. At load, CheckForGPOSettings sets isShowGPOSettings,
 * which decides whether the audit policy page is part of the sequence in both directions. The
 * Install handler collects the values from the earlier pages, runs an Install object
 * synchronously, updates the progress page through its StepInProgress event, and reverts on
 * failure. Before each planned Close, the code clears isOperationInterrupted so that FormClosing
 * asks for confirmation only on other closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using GalneTro;
using System.Diagnostics;
using ElreVan.Utilities;
using System.DirectoryServices;

namespace ALASetup
{
    /// <summary>
    /// Setup project for ALA application..
    /// </summary>
    public partial class ALASetupForm : Form
    {
        /// <summary>
        /// Assigned only in btnInstall_Click, from the SQL page's selection, just before it is
        /// passed to the Install constructor.
        /// </summary>
        SQLServerType sqlServerType;
        /// <summary>
        /// Stays empty until an installation runs, then holds install.targetpath whether or not
        /// that installation succeeded; btnFinish_Click appends "/Login.aspx" to it.
        /// </summary>
        public string LoginTargetPath = string.Empty;
        /// <summary>
        /// File name copied from the 32- or 64-bit source folder into the executable's folder by
        /// the constructor.
        /// </summary>
        private const string directoryObjectPickerDll = "DirectoryObjectPicker.dll";
        /// <summary>
        /// Starts true so that closing from the title bar asks for confirmation; Cancel, Finish and
        /// the prerequisite and domain failures set it to false before Close to skip that prompt.
        /// </summary>
        private bool isOperationInterrupted = true;
        /// <summary>
        /// Starts true, so the audit policy page is still shown if CheckForGPOSettings throws
        /// before it assigns the flag.
        /// </summary>
        private bool isShowGPOSettings = true;

        #region Public Methods

        /// <summary>
        /// Constructor to initialize ALASetupForm class..
        /// </summary>
        public ALASetupForm()
        {
            Tracer.LogEntrace();
            InitializeComponent();
            // The destination is the folder of the running executable, and both copies pass true
            // so that an existing file there is overwritten.
            string pathToCopy = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), directoryObjectPickerDll);
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the copied file
            // matches the bitness of this process.
            if (8 == IntPtr.Size)
            {
                // The "\64\" segment is appended to the returned folder text before the file name
                // is combined, so the source is that folder's 64 subfolder.
                string sourcePathToCopy = Path.Combine(Common.GetObjectPickerPath() + @"\64\", directoryObjectPickerDll);
                File.Copy(sourcePathToCopy, pathToCopy, true);
            }
            else
            {
                string sourcePathToCopy = Path.Combine(Common.GetObjectPickerPath() + @"\32\", directoryObjectPickerDll);
                File.Copy(sourcePathToCopy, pathToCopy, true);
            }
            Tracer.LogExit();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Everytime the form is loaded this method sets the necessary controls visiblity..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ALASetupForm_Load(object sender, EventArgs e)
        {
            // Resets the wizard to its first page: only Agree and Cancel are visible, and every
            // page except the license is hidden.
            btnAgree.Visible = true;
            btnBack.Visible = false;
            btnNext.Visible = false;
            btnFinish.Visible = false;
            btnCancel.Visible = true;
            btnInstall.Visible = false;
            installationPath1.Visible = false;
            gpoSettings1.Visible = false;
            addorEditScope1.Visible = false;
            sqlServerConfiguration1.Visible = false;
            iisConfigurationOption1.Visible = false;
            virtualDirInfoFetch1.Visible = false;
            webSiteInfoFetch1.Visible = false;
            progressBar1.Visible = false;
            // Default root path shown when the installation path page is first displayed; the user
            // can change it before pressing Next.
            installationPath1.InstallationRootPath = @"C:\ALA\";
            LicenseVisibile();
            // Runs at load so that isShowGPOSettings is already known when Next is pressed on the
            // installation path page.
            CheckForGPOSettings();
            pnlUserControl.Focus();
        }

        /// <summary>
        /// On agreement button click event, this method displays necessary controls..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAgree_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            pnlUserControl.Focus();
            string preRequisiteStatus = string.Empty;
            // A non-empty return value is the error message to display, and an empty or null
            // string means all prerequisites are met.
            preRequisiteStatus = Install.InstallPreRequirements();
            if (!string.IsNullOrEmpty(preRequisiteStatus))
            {
                MessageBox.Show(preRequisiteStatus, Common.installationError, MessageBoxButtons.OK);
                // The flag is cleared before Close so that FormClosing does not ask whether to
                // abandon the setup.
                isOperationInterrupted = false;
                Close();
            }
            else if (!EnvironmentInfo.IsMachineConnectedToDomain())
            {
                // Installation is refused when the machine is not joined to a domain, because
                // later steps read the current domain's directory entry.
                MessageBox.Show(Common.machineConnectedToDomainMsg, Common.installationError, MessageBoxButtons.OK);
                isOperationInterrupted = false;
                Close();
            }
            else
            {
                btnAgree.Visible = false;
                btnBack.Visible = true;
                btnNext.Visible = true;
                btnCancel.Visible = true;
                licenseAgreement1.Visible = false;
                // Runs each time Agree succeeds, including after going Back to the license page;
                // the copies overwrite, so a repeat only refreshes the files.
                CopyNecessaryEXES();
                InstallationPathVisible();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// On 'Back' button click event, this method displays necessary controls..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            pnlUserControl.Focus();
            // Only one page is visible at a time, so the first branch that matches identifies the
            // current page. Each branch hides that page, fixes the buttons and shows the page
            // before it.
            if (installationPath1.Visible)
            {
                installationPath1.Visible = false;
                btnAgree.Visible = true;
                btnCancel.Visible = true;
                btnBack.Visible = false;
                btnNext.Visible = false;
                LicenseVisibile();
            }
            else if (gpoSettings1.Visible)
            {
                gpoSettings1.Visible = false;
                btnNext.Visible = true;
                btnInstall.Visible = false;
                InstallationPathVisible();
            }
            else if (addorEditScope1.Visible)
            {
                addorEditScope1.Visible = false;
                btnNext.Visible = true;
                btnInstall.Visible = false;
                // Mirrors Next: when the audit settings already pass the check, the policy page
                // was skipped on the way forward, so Back goes straight to the installation path.
                if (isShowGPOSettings)
                    GPOSettingsVisible();
                else
                    InstallationPathVisible();
            }
            else if (sqlServerConfiguration1.Visible)
            {
                sqlServerConfiguration1.Visible = false;
                btnNext.Visible = true;
                AddEditScopeVisible();
            }
            else if (iisConfigurationOption1.Visible)
            {
                iisConfigurationOption1.Visible = false;
                btnNext.Visible = true;
                btnInstall.Visible = false;
                // The IIS option page always follows the SQL page, so Back returns there
                // unconditionally.
                SQLServerConfigurationVisible();
            }
            else if (webSiteInfoFetch1.Visible)
            {
                webSiteInfoFetch1.Visible = false;
                btnNext.Visible = true;
                btnInstall.Visible = false;
                // Both hosting pages return to the IIS option page, where Install is hidden and
                // Next restored so that the choice can be made again.
                IISConfigurationVisible();
            }
            else if (virtualDirInfoFetch1.Visible)
            {
                virtualDirInfoFetch1.Visible = false;
                btnNext.Visible = true;
                btnInstall.Visible = false;
                IISConfigurationVisible();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// On 'Next' button click event, this method verifies the input values in the corresponding controls and displays necessary controls..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            string validate = string.Empty;
            pnlUserControl.Focus();
            if (installationPath1.Visible)
            {
                // The path must be non-empty and pass the control's own directory check; otherwise
                // a warning is shown and the page stays as it is.
                if (!string.IsNullOrEmpty(installationPath1.InstallationRootPath) && installationPath1.IsValidDirectory())
                {
                    installationPath1.Visible = false;
                    btnNext.Visible = true;
                    btnBack.Visible = true;
                    if (isShowGPOSettings)
                        GPOSettingsVisible();
                    else
                        AddEditScopeVisible();
                }
                else                
                    MessageBox.Show(Common.installationPathErrorMsg, Common.installationRootPath, MessageBoxButtons.OK, MessageBoxIcon.Warning);                
            }
            else if (gpoSettings1.Visible)
            {
                gpoSettings1.Visible = false;
                btnNext.Visible = true;
                btnBack.Visible = true;
                AddEditScopeVisible();
            }
            else if (addorEditScope1.Visible)
            {
                // ControlValidate returns false and puts the message to display in validate when
                // the scope input is not acceptable.
                if (addorEditScope1.ControlValidate(out validate))
                {
                    addorEditScope1.Visible = false;
                    btnBack.Visible = true;
                    btnNext.Visible = true;
                    SQLServerConfigurationVisible();
                }
                else
                    MessageBox.Show(validate, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (sqlServerConfiguration1.Visible)
            {
                // The wait cursor covers only the validation call and is restored before any
                // message box is shown.
                this.Cursor = Cursors.WaitCursor;
                bool result = sqlServerConfiguration1.IsValidInputs(out validate);
                this.Cursor = Cursors.Default;
                if (result)
                {
                    sqlServerConfiguration1.Visible = false;
                    btnBack.Visible = true;
                    btnNext.Visible = true;
                    IISConfigurationVisible();
                }
                else
                    MessageBox.Show(validate, Common.SQLconfiguration, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (iisConfigurationOption1.Visible)
            {
                iisConfigurationOption1.Visible = false;
                btnBack.Visible = true;
                // The hosting page is the last input page, so Next is replaced by Install there.
                btnNext.Visible = false;
                btnInstall.Visible = true;
                // The option chosen on the IIS page selects the virtual directory page or the web
                // site page; any value other than virtualdirectory leads to the web site page.
                if (iisConfigurationOption1.GetHostMethod().Equals(HostMethod.virtualdirectory))                
                    VirtualDirectoryVisible();                
                else                
                    WebSiteVisible();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// On 'Install' button click event, this method Installs 'Account Lockout Analyzer' Service and 'Account Lockout Analyzer' Web Application..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            pnlUserControl.Focus();
            string result = string.Empty;
            string installRootPath = installationPath1.InstallationRootPath;
            IISConfigurationDetails iisConfiguartionDetails = null;
            // Copied into the field so that the same value is tested below and passed to Install.
            sqlServerType = sqlServerConfiguration1.sqlServerType;
            // SQL Express inputs are validated again just before installing; on failure a warning
            // is shown and the handler returns without installing.
            if (sqlServerType.Equals(SQLServerType.SqlExpress))
            {
                if (!sqlServerConfiguration1.IsValidInputs(out result))
                {
                    MessageBox.Show(result, Common.SQLconfiguration, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            if (virtualDirInfoFetch1.Visible)
            {
                if (!virtualDirInfoFetch1.Validate(out result))
                {
                    MessageBox.Show(result, Common.virtualDirectory, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else if (webSiteInfoFetch1.Visible)
            {
                if (!webSiteInfoFetch1.Validate(out result))
                {
                    MessageBox.Show(result, Common.webSite, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            virtualDirInfoFetch1.Visible = false;
            webSiteInfoFetch1.Visible = false;
            // The progress page and the Finish button are shown once the inputs are valid, before
            // they are read and the installation starts.
            ProgressBarVisible();
            btnFinish.Visible = true;
            btnInstall.Visible = false;
            btnBack.Visible = false;
            btnCancel.Visible = false;
            // The same host method test as in btnNext_Click chooses which page supplies the IIS
            // settings.
            if (iisConfigurationOption1.GetHostMethod().Equals(HostMethod.virtualdirectory))            
                iisConfiguartionDetails = virtualDirInfoFetch1.GetIISConfigDetails();            
            else            
                iisConfiguartionDetails = webSiteInfoFetch1.GetIISConfigDetails();
            Dictionary<string, string> sqlServerDetails = sqlServerConfiguration1.GetSQLServerDetails();
            List<string> scopeDetails = new List<string>();
            scopeDetails = addorEditScope1.GetScopeDetails();
            // Install receives the root path, the server type, the SQL details dictionary, the
            // scope list and the IIS settings collected from the pages.
            Install install = new Install(installRootPath, sqlServerType, sqlServerDetails, scopeDetails, iisConfiguartionDetails);
            // Subscribed before StartInstallaion so that every step reported during the run
            // reaches install_StepInProgress.
            install.StepInProgress += new StepInProgressHandler(install_StepInProgress);
            // Runs synchronously on the UI thread and returns true when every step succeeded.
            bool success = install.StartInstallaion();
            // Read whether or not the run succeeded, so Finish can still build a login path after
            // a failure.
            LoginTargetPath = install.targetpath;
            if (success)
            {
                // On success the progress page is switched to its completed state and the success
                // text is shown; the handler returns at this point.
                progressBar1.ProgressEnableForInstallation();
                lbDescription.Text = Common.progress_Info_After_Success;
                return;
            }
            else
            {
                lbDescription.Text = Common.progress_Info_After_Failure;
                // On failure the installation is reverted first, and only then is the progress
                // display hidden.
                install.RevertInstallation();
                progressBar1.HideProgress();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// On 'Finish' button click event, this method redirects to 'Account Lockout Analyzer' web application..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            pnlUserControl.Focus();
            // Cleared before Close so that finishing does not trigger the abandon-setup
            // confirmation.
            isOperationInterrupted = false;
            lbDescription.Text = Common.progress_Info_After_Success;
            // The progress page decides whether the login page is opened after the form closes.
            if (progressBar1.IsRedirectToLogin())
            {
                Close();
                // The form is closed first, then Internet Explorer is started with LoginTargetPath,
                // the login page's address.
                Process.Start("IExplore.exe", LoginTargetPath);
            }
            else
            {
                Close();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// On 'Cancel' button click event, this method exits the parent window..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            // Cleared so that Close below skips the confirmation prompt in FormClosing.
            isOperationInterrupted = false;
            Close();
            Tracer.LogExit();
        }

        /// <summary>
        /// On 'Close' button event, this method clears the resources used by controls..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ALASetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Tracer.LogEntrace();
            pnlUserControl.Focus();
            // Asks only when no handler cleared the flag, such as a close from the title bar. Yes
            // lets the form close, and No cancels the close and keeps the wizard open.
            if (isOperationInterrupted)
            {
                DialogResult result = MessageBox.Show(Common.onSetUpFormClosing, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result.Equals(DialogResult.Yes))
                    e.Cancel = false;
                else
                    e.Cancel = true;
            }
            Tracer.LogExit();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This method checks whether the accountmanage,accountLogon events of the 'Default Domain policy' are set to success,    
        /// logonEvents events are set to failure..
        /// </summary>
        private void CheckForGPOSettings()
        {
            Tracer.LogEntrace();
            try
            {
                // Reads the current domain's root directory entry and passes the text of its
                // objectCategory property to the three audit policy lookups.
                DirectoryEntry domainRootEntry = DomainUtilities.CurrentDomain.GetDirectoryEntry();
                string Rootdomain = domainRootEntry.Properties["objectCategory"].Value.ToString();
                string accountLogonEvents = GPO.GetAuditAccountLogonSettingForDefaultDomainPolicy(Rootdomain);
                string logonEvents = GPO.GetAuditLogonEventsSettingForDefaultDomainPolicy(Rootdomain);
                string accountmanagementEvents = GPO.GetAuditAccountManageSettingForDefaultDomainPolicy(Rootdomain);
                gpoSettings1.AccountLogonEvents = accountLogonEvents;
                gpoSettings1.LogonEvents = logonEvents;
                gpoSettings1.AccountmanagementEvents = accountmanagementEvents;
                // String.Contains is case-sensitive; GPO writes "Success", "Failure" or both,
                // comma-separated, so "Success", "Success" and "Failure" clear the flag.
                if (accountmanagementEvents.Contains("Success") && accountLogonEvents.Contains("Success") && logonEvents.Contains("Failure"))
                    isShowGPOSettings = false;
                else
                    isShowGPOSettings = true;
            }
            catch (Exception ex)
            {
                // Any failure is only logged: the flag keeps its earlier value, true on first
                // load, so the policy page is still offered.
                Tracer.LogException(ex);
            }
            Tracer.LogExit(isShowGPOSettings);
        }
        /// <summary>
        /// This method copies the necessary EXE's to 'dekstop\ALASetupEXES' and 'dekstop\Domain Attributes' folders..
        /// </summary>
        private void CopyNecessaryEXES()
        {
            #region Copying 'SCL_Win' EXE files to dekstop\ALASetupEXES..
            try
            {
                // The folder is created on the current user's desktop if it does not exist; the
                // files are copied from the SCL_Win folder beside the executing path.
                string desktopDriveFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\ALASetupEXES";
                string executingPath = Constants.ExecutingPath + @"\SCL_Win";
                if (!Directory.Exists(desktopDriveFolder))
                    Directory.CreateDirectory(desktopDriveFolder);
                // Only the files directly in the source folder are copied, because GetFiles
                // without a search option does not recurse; existing copies are overwritten.
                string[] lstOfFileNamesInChildFolders = Directory.GetFiles(executingPath);
                foreach (string file in lstOfFileNamesInChildFolders)
                {
                    Path.GetFileName(file);
                    // The DirectoryInfo Name is the last path segment, so each file keeps its own
                    // name in the destination folder.
                    File.Copy(file, Path.Combine(desktopDriveFolder, new DirectoryInfo(file).Name), true);
                }
            }
            catch (Exception ex)
            {
                // A copy failure is only logged and the wizard continues, so the desktop folder
                // may be incomplete.
                Tracer.Log("Copying EXE's to 'dekstop\\ALASetupEXES' failed..");
                Tracer.LogException(ex);
            }
            #endregion

            #region Copying 'DomainAttributesinSchemaAndADSI' EXE files to dekstop\Domain Attributes..
            // This second copy has its own try block, so it still runs when the first copy failed.
            try
            {
                string destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\Domain Attributes";
                string sourcePath = Constants.ExecutingPath + @"\DomainAttributesinSchemaAndADSI";
                if (!Directory.Exists(destinationPath))
                    Directory.CreateDirectory(destinationPath);
                string[] lstOfFileNamesInChildFolders = Directory.GetFiles(sourcePath);
                foreach (string file in lstOfFileNamesInChildFolders)
                {
                    Path.GetFileName(file);
                    File.Copy(file, Path.Combine(destinationPath, new DirectoryInfo(file).Name), true);
                }
            }
            catch (Exception ex)
            {
                Tracer.Log("Copying Domain attribute utility EXE's to 'dekstop\\Leave Attributes' failed..");
                Tracer.LogException(ex);
            }
            #endregion
        }
        /// <summary>
        /// This method displays 'Liscence Agreement' content..
        /// </summary>
        private void LicenseVisibile()
        {
            // Like the other page helpers below, this shows one page docked to fill the panel and
            // sets the header and description texts; the caller hides the previous page.
            licenseAgreement1.Visible = true;
            licenseAgreement1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.license_Header;
            lbDescription.Text = Common.license_Info;
        }
        /// <summary>
        /// This method displays 'Installation Path' content..
        /// </summary>
        private void InstallationPathVisible()
        {
            // Installation path page, reached from Agree, from Back on the policy or scope pages,
            // and from Next's skip logic.
            installationPath1.Visible = true;
            installationPath1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.installationPath_Header;
            lbDescription.Text = Common.installationPath_Info;
        }
        /// <summary>
        /// This method displays 'GPO Settings' content..
        /// </summary>
        private void GPOSettingsVisible()
        {
            // Shown only when isShowGPOSettings is true; the values displayed were loaded into the
            // control by CheckForGPOSettings.
            gpoSettings1.Visible = true;
            gpoSettings1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.gpoSettings_Header;
            lbDescription.Text = Common.gpoSettings_Info;
        }
        /// <summary>
        /// This method displays 'Scope(s) Configuration' content..
        /// </summary>
        private void AddEditScopeVisible()
        {
            // Scope page; its GetScopeDetails list is passed to Install.
            addorEditScope1.Visible = true;
            addorEditScope1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.addOrEditScope_Header;
            lbDescription.Text = Common.addOrEditScope_Info;
        }
        /// <summary>
        /// This method displays 'SQL Server Configuration' content..
        /// </summary>
        private void SQLServerConfigurationVisible()
        {
            // SQL page; it supplies the server type and the details dictionary used by
            // btnInstall_Click.
            sqlServerConfiguration1.Visible = true;
            sqlServerConfiguration1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.sqlConfiguration_Header;
            lbDescription.Text = Common.sqlConfiguration_Info;
        }
        /// <summary>
        /// This method displays 'IIS Configuration' content..
        /// </summary>
        private void IISConfigurationVisible()
        {
            // IIS option page; GetHostMethod on it chooses between the two hosting pages.
            iisConfigurationOption1.Visible = true;
            iisConfigurationOption1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.iisConfiguartion_Header;
            lbDescription.Text = Common.iisConfiguartion_Info;
        }
        /// <summary>
        /// This method displays 'Virtual Directory' content..
        /// </summary>
        private void VirtualDirectoryVisible()
        {
            // Virtual directory page, shown when the host method is virtualdirectory.
            virtualDirInfoFetch1.Visible = true;
            virtualDirInfoFetch1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.virtualDirectory_Header;
            lbDescription.Text = Common.virtualDirectory_Info;
        }
        /// <summary>
        /// This method displays 'Web Site' content..
        /// </summary>
        private void WebSiteVisible()
        {
            // Web site page, shown for every other host method.
            webSiteInfoFetch1.Visible = true;
            webSiteInfoFetch1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.webSite_Header;
            lbDescription.Text = Common.webSite_Info;
        }
        /// <summary>
        /// This method displays 'Progress Bar' content..
        /// </summary>
        private void ProgressBarVisible()
        {
            // Progress page with its pre-install description; the step handler updates it while
            // the installation runs.
            progressBar1.Visible = true;
            progressBar1.Dock = DockStyle.Fill;
            lbHeader.Text = Common.progress_Header;
            lbDescription.Text = Common.progress_Info_pre;
        }
        /// <summary>
        /// This method displays a message box whether the progress event failed..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void install_StepInProgress(object sender, StepInProgressEventArgs eventArgs)
        {
            // A step with Revert set marks a failure: the progress page enters its failed state
            // and the message is shown in a box. Otherwise the message becomes the current
            // progress text.
            if (eventArgs.Revert)
            {
                progressBar1.ProgressEnableForInstallationFailed();
                MessageBox.Show(eventArgs.MessageToDisplay, "Failed..", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                progressBar1.SetProgressForInstallation(eventArgs.MessageToDisplay);
            }
            // The installation runs inside the click handler on the UI thread, so these controls
            // would not repaint until it returned; Refresh repaints them at each step.
            lbHeader.Refresh();
            lbDescription.Refresh();
            btnFinish.Refresh();
        }
        /// <summary>
        /// This method clears the resources..
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Standard Windows Forms pattern: the designer's component container is disposed only
            // on an explicit dispose, never from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
