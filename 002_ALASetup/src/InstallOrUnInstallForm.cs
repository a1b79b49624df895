/*
 * The maintenance form for an existing install. Program sets InstallationPath (the installed
 * service's folder, inside the install's QUABERIO folder) and Mode. Reinstall, upgrade and
 * downgrade offer that operation or uninstall (UpGrade); Next runs the update (VersionUpdation)
 * or asks to confirm the uninstall. The uninstall mode starts at that confirmation, and Finish
 * runs Uninstall for the site and folder that Config\AccountLockoutSettings.xml records. Each
 * step's message moves the progress page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using ElreVan.Utilities;
using GalneTro;

namespace ALASetup
{
    public partial class InstallOrUnInstallForm : Form
    {
        /// <summary>
        /// Stays empty until Program sets it; QUABERIODirectoryPath and both operations derive
        /// their folder from it.
        /// </summary>
        private string installationPath = string.Empty;
        /// <summary>
        /// If Mode is never set, Load goes straight to the uninstall confirmation.
        /// </summary>
        private SetUpMode mode = SetUpMode.uninstall;
        /// <summary>Set once an operation has run; Finish then only closes.</summary>
        private bool isDone;
        /// <summary>
        /// Set from VersionUpdation.targetpath after an update; while empty, Finish starts nothing
        /// after closing.
        /// </summary>
        private string loginTargetPath = string.Empty;

        public InstallOrUnInstallForm()
        {
            Tracer.LogEntrace();
            InitializeComponent();
            Tracer.LogExit();
        }

        /// <summary>The installed service's folder.</summary>
        public string InstallationPath
        {
            set { installationPath = value; }
        }

        public SetUpMode Mode
        {
            set { mode = value; }
        }

        /// <summary>The install's QUABERIO folder: the parent of the service's folder.</summary>
        private string QUABERIODirectoryPath
        {
            // The trailing separator is trimmed so that the parent is returned. For example,
            // C:\X\Service\ becomes C:\X\Service, which gives C:\X; without the trim the result
            // would be C:\X\Service itself.
            get { return Path.GetDirectoryName(installationPath.TrimEnd(Path.DirectorySeparatorChar, '\\')); }
        }

        private void InstallOrUnInstallForm_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace(mode, installationPath);
            progressBar1.Visible = false;
            btnFinish.Visible = false;
            if (mode == SetUpMode.uninstall)
            {
                ConfirmUninstall();
                return;
            }
            // Any other mode value leaves the UpGrade page as the designer built it.
            if (mode == SetUpMode.Reinstall)
                upGrade1.SameVersion();
            else if (mode == SetUpMode.UpGrade)
                upGrade1.VersionUpGrade();
            else if (mode == SetUpMode.DownGrade)
                upGrade1.VersionDownGrade();
            lbHeader.Text = Common.updationPath_Header;
            lbDescription.Text = Common.updationPath_Info;
            Tracer.LogExit();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (upGrade1.UnInstallChecked())
                ConfirmUninstall();
            else
                RunUpdate();
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            // Finish has two roles. It is shown only by ConfirmUninstall, where a first press runs
            // the uninstall, and by ShowProgress, after which isDone is set and the press closes
            // the form.
            if (!isDone)
            {
                RunUninstall();
                return;
            }
            Close();
            // The login target opens only if the progress page asks for a redirect and an update
            // supplied a path; Process.Start hands the path to the shell.
            if (progressBar1.IsRedirectToLogin() && loginTargetPath != string.Empty)
                Process.Start(loginTargetPath);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ConfirmUninstall()
        {
            // Next is swapped for Finish; since isDone is still false, the next Finish press runs
            // RunUninstall.
            upGrade1.Visible = false;
            btnNext.Visible = false;
            btnFinish.Visible = true;
            lbHeader.Text = Common.uninstallPath_Header;
            lbDescription.Text = Common.uninstallPath_Info;
        }

        /// <summary>
        /// Cancel is hidden because the operation then runs on the UI thread until it returns.
        /// Refresh paints the new header now, before that thread is busy.
        /// </summary>
        private void ShowProgress(string header, string description)
        {
            upGrade1.Visible = false;
            btnNext.Visible = false;
            btnCancel.Visible = false;
            btnFinish.Visible = true;
            progressBar1.Visible = true;
            progressBar1.Dock = DockStyle.Fill;
            lbHeader.Text = header;
            lbDescription.Text = description;
            Refresh();
        }

        private void RunUpdate()
        {
            Tracer.LogEntrace();
            ShowProgress(Common.progress_Header, Common.progress_Info_pre);
            VersionUpdation versionUpdation = new VersionUpdation();
            // The update is given the install's parent folder, not the service folder.
            versionUpdation.InstallatedPath = QUABERIODirectoryPath;
            versionUpdation.StepInProgress += (s, args) => ShowStep(args, progressBar1.SetProgressForUpdation);
            bool success = versionUpdation.StartUpdate();
            // Read whether or not the update succeeded.
            loginTargetPath = versionUpdation.targetpath;
            if (success)
            {
                progressBar1.ProgressEnableForInstallation();
                lbDescription.Text = Common.progress_Info_After_Success;
            }
            else
            {
                progressBar1.ProgressEnableForInstallationFailed();
                lbDescription.Text = Common.progress_Info_After_Failure;
            }
            // Set on success and on failure alike, so Finish afterwards only closes.
            isDone = true;
            Tracer.LogExit(success);
        }

        private void RunUninstall()
        {
            Tracer.LogEntrace();
            ShowProgress(Common.unInstallProgress_Header, Common.unInstallProgress_Info_pre);
            // These empty values go to Uninstall when the settings file cannot be read.
            string serverID = string.Empty, alias = string.Empty;
            try
            {
                // A missing file or a missing attribute throws (Value on a null attribute) and
                // lands in the catch, leaving the empty defaults.
                XElement webSettings = XElement.Load(Path.Combine(QUABERIODirectoryPath, CommonVariableConstants.webCommonSettingXml));
                serverID = webSettings.Attribute("serverID").Value;
                alias = webSettings.Attribute("alias").Value;
            }
            catch (Exception ex)
            {
                // Without the file the site is not known; the rest of the uninstall still runs.
                Tracer.LogException(ex);
            }
            Uninstall uninstall = new Uninstall(QUABERIODirectoryPath, serverID, alias);
            uninstall.StepInProgress += (s, args) => ShowStep(args, progressBar1.SetProgressForUnInstall);
            bool success = uninstall.StartUninstall();
            if (success)
            {
                progressBar1.ProgressEnableForUnInstallation();
                lbDescription.Text = Common.unInstallProgress_Info_After_Success;
            }
            else
            {
                // On failure the progress display is hidden rather than shown as complete.
                progressBar1.HideProgress();
                lbDescription.Text = Common.unInstallProgress_Info_After_Failure;
            }
            isDone = true;
            Tracer.LogExit(success);
        }

        private void ShowStep(StepInProgressEventArgs args, Action<string> setProgress)
        {
            // A reverting step is shown in a modal message box that waits for the user. Other
            // steps only update the progress text.
            if (args.Revert)
                MessageBox.Show(args.MessageToDisplay, "Failed..", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                setProgress(args.MessageToDisplay);
            // The labels are repainted directly because the UI thread stays inside the running
            // operation and would not paint them otherwise.
            lbHeader.Refresh();
            lbDescription.Refresh();
        }
    }
}
