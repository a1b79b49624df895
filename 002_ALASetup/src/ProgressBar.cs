/*
 * Shows setup progress with a label, a progress bar and a checkbox, then replaces the bar with a
 * final message. Each SetProgressFor... call sets the bar's range for its operation, shows the
 * given message and advances the bar by one step, so the bar fills by counting calls rather than
 * from a percentage. The ProgressEnable... methods and HideProgress hide the bar, write a closing
 * text and decide whether the checkbox shows. IsRedirectToLogin reads that checkbox afterwards, so
 * its answer depends on which of those methods ran last.
 */
#region Namespaces

using System;
using System.Windows.Forms;
using ElreVan.Utilities;
using System.Runtime.CompilerServices;

#endregion

namespace ALASetup
{
    public partial class ProgressBar : UserControl
    {
        #region Members...

        #region ProgressText

        /// <summary>
        /// Progress string
        /// </summary>
        public string ProgressText
        {
            // Reads and writes the label directly, so a value set here lasts only until the next
            // SetProgressFor..., ProgressEnable... or HideProgress call overwrites lbInfo.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lbInfo.Text; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { lbInfo.Text = value; }
        }

        #endregion

        #endregion

        #region Constructor...

        /// <summary>
        /// Constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProgressBar()
        {
            Tracer.LogEntrace();
            // Must run before any other member is used, because every method here dereferences
            // lbInfo, pBElreVanALA or cbLogin, which it creates.
            InitializeComponent();            
            Tracer.LogExit();
        }
        #endregion

        #region Methods...

        #region ProgressBar_Load

        /// <summary>
        /// Handles the load event of the progress bar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProgressBar_Load(object sender, EventArgs e)
        {
           
        }

        #endregion

        #region SetProgressForSetup

        /// <summary>
        /// This method will set the progressBar, progress format for Setup.
        /// </summary>
        /// <param name="messageToDisplay"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProgressForInstallation(string messageToDisplay)
        {
            Tracer.LogEntrace();
            // The range is set again on every call while Value is never reset, so the bar counts
            // all calls made so far; a later call without the Imports prefix drops Maximum back to
            // 150, and the ProgressBar then pulls any larger Value down to 150.
            pBElreVanALA.Maximum = 150;
            // A message such as "Imports:40" widens the range to 150 + 40 = 190, giving each
            // imported item a step; with no colon, Split returns one element and [1] throws
            // IndexOutOfRangeException, and a non-numeric part makes int.Parse throw
            // FormatException, neither caught here.
            if (messageToDisplay.StartsWith("Imports"))
            {
                string value = messageToDisplay.Split(':')[1];
                pBElreVanALA.Maximum = 150 + int.Parse(value);
            }
            pBElreVanALA.Minimum = 0;
            pBElreVanALA.Step = 1;
            // Refresh paints the label and bar at once instead of waiting for the message loop, so
            // the new text and step appear even while the calling thread stays busy.
            lbInfo.Text = messageToDisplay;
            lbInfo.Refresh();
            // PerformStep adds Step, here 1, to Value and stops at Maximum, so calls beyond the
            // range leave the bar full.
            pBElreVanALA.PerformStep();
            pBElreVanALA.Refresh();
            // The checkbox stays hidden while installing; ProgressEnableForInstallation is what
            // shows it.
            cbLogin.Visible = false;
            Tracer.LogExit();
        }

        #endregion

        #region SetProgressForSetupUpdate

        /// <summary>
        /// This method will set the progressBar, progress format for Update.
        /// </summary>
        /// <param name="messageToDisplay"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProgressForUpdation(string messageToDisplay)
        {
            Tracer.LogEntrace();
            // Update is counted in 18 steps; Value keeps whatever earlier calls on this control
            // left, so the bar only starts empty on a fresh control.
            pBElreVanALA.Maximum = 18;
            pBElreVanALA.Step = 1;
            pBElreVanALA.Minimum = 0;
            lbInfo.Text = messageToDisplay;
            lbInfo.Refresh();
            pBElreVanALA.PerformStep();
            pBElreVanALA.Refresh();
            // Unlike the other two progress methods, this shows the checkbox already ticked, so
            // IsRedirectToLogin returns true unless the user unticks it.
            cbLogin.Visible = true;
            cbLogin.Checked = true;
            Tracer.LogExit();
        }

        #endregion

        #region SetProgressForSetupUnInstall

        /// <summary>
        /// This method will set the progressBar, progress format for UnInstall.
        /// </summary>
        /// <param name="messageToDisplay"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProgressForUnInstall(string messageToDisplay)
        {
            Tracer.LogEntrace();
            // Uninstall is counted in three steps, so on a fresh control the third call fills the
            // bar.
            pBElreVanALA.Maximum = 3;
            pBElreVanALA.Minimum = 0;
            pBElreVanALA.Step = 1;
            lbInfo.Text = messageToDisplay;
            lbInfo.Refresh();
            pBElreVanALA.PerformStep();
            pBElreVanALA.Refresh();
            cbLogin.Visible = false;
            Tracer.LogExit();
        }

        #endregion

        #region ProgressEnableForInstallation

        /// <summary>
        /// this method is use to enable the progress messages on installation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProgressEnableForInstallation()
        {
            Tracer.LogEntrace();
            // Hiding the bar and showing a ticked checkbox makes IsRedirectToLogin return true by
            // default after a successful install.
            lbInfo.Text = "ElreVan Account Lockout Tool has been successfully setup in the specified paths.";
            pBElreVanALA.Visible = false;
            cbLogin.Visible = true;
            cbLogin.Checked = true;
            Tracer.LogExit();
        }

        #endregion

        #region ProgressEnableForInstallationFailed

        /// <summary>
        /// this method is use to enable the progress messages on a failed installation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProgressEnableForInstallationFailed()
        {
            Tracer.LogEntrace();
            // The checkbox is hidden but keeps its Checked state, which the designer leaves false
            // and only update or successful install set true.
            lbInfo.Text = "Setup of ElreVan Account Lockout Tool is failed. You can retry.";
            pBElreVanALA.Visible = false;
            cbLogin.Visible = false;
            Tracer.LogExit();
        }

        #endregion

        #region ProgressEnableForUnInstallation

        /// <summary>
        /// this method is use to enable the progress messages on UnInstallation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProgressEnableForUnInstallation()
        {
            Tracer.LogEntrace();
            // As in the failure case, hiding the checkbox does not clear it, so IsRedirectToLogin
            // still reports whatever an earlier call set.
            lbInfo.Text = "ElreVan Account Lockout Tool has been successfully uninstalled from the system.";
            pBElreVanALA.Visible = false;
            cbLogin.Visible = false;
            Tracer.LogExit();
        }

        #endregion

        #region method HideProgress()

        /// <summary>
        /// Shows the missing-component text in place of the bar and hides both bar and checkbox;
        /// the bar's range and Value stay as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HideProgress()
        {
            Tracer.LogEntrace();
            lbInfo.Text = "One or more component of the setup is missing. Please contact ElreVan support.";
            pBElreVanALA.Visible = false;
            cbLogin.Visible = false;
            Tracer.LogExit();
        }
        #endregion

        #region IsRedirectToLogin

        /// <summary>
        /// This method is used to check whether te check box is checked or not.
        /// </summary>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRedirectToLogin()
        {
            Tracer.LogEntrace();
            // Only Checked is read, not Visible, so a hidden but ticked box still yields true.
            bool flag = false;
            if (cbLogin.Checked)
                flag = true;
            else
                flag = false;
            Tracer.LogExit(flag);
            return flag;
        }

        #endregion

        #endregion
    }
}
