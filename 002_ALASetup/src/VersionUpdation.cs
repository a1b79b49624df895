/*
 * Upgrades an existing installation in place. StartUpdate stops the service, copies the new
 * service files over the installed ones, replaces the web client files and starts the service
 * again; InstallatedPath must be set first because both target folders are derived from it. While
 * replacing the web files, the server id and alias are read from the common settings XML beside
 * the web folder and used to build targetpath, which stays empty until that step succeeds.
 * Messages go to StepInProgress subscribers, and exceptions are logged and shown in a message box.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using ElreVan.Security;
using ElreVan.Utilities;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;
using GalneTro;

namespace ALASetup
{
    public class VersionUpdation
    {
        /// <summary>
        /// The comparison against each file's extension is case-sensitive, so only a lower-case
        /// .xml is skipped.
        /// </summary>
        private static readonly string xmlFile = ".xml";

        private string installatedPath = string.Empty;
        public string InstallatedPath
        {
            get { return installatedPath; }
            set { installatedPath = value; }
        }

        /// <summary>
        /// This is the check address set by OverWriteWebFiles: the site URL followed by
        /// WebConfig.VirtualDirectoryValidation.
        /// </summary>
        public string targetpath = string.Empty;
        /// <summary>
        /// These are read from the serverID and alias attributes in OverWriteWebFiles and used
        /// there to look up the SSL state and URL.
        /// </summary>
        private string serverId = string.Empty;
        private string alias = string.Empty;

        public event UpdationStepInProgressHandler StepInProgress;

        private const int CSIDL_COMMON_STARTMENU = 0x0016;
        [DllImport(@"shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner,
            [Out] System.Text.StringBuilder lpszPath, int nFolder, bool fCreate);

        public VersionUpdation()
        {

        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call can't lead to invoking null. A revert value of true marks a message about a step
        /// that did not go ahead.
        /// </summary>
        private void OnStepInProgress(bool revert, string messageTodisplay)
        {
            Tracer.LogEntrace();
            UpdationStepInProgressHandler h = StepInProgress;
            if (h != null)
            {
                StepInProgressEventArgs e = new StepInProgressEventArgs();
                e.Revert = revert;
                e.MessageToDisplay = messageTodisplay;
                h(this, e);
            }
            Tracer.LogExit();
        }

        public bool StartUpdate()
        {
            Tracer.LogEntrace();
            bool result = false;

            try
            {
                // If the service isn't installed, reading Status throws, and the catch below
                // returns false.
                ServiceController sc = new ServiceController(ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerDisplayName);
                if (sc.Status == ServiceControllerStatus.Running)
                {
                    sc.Stop();
                    // This loop polls once a second and calls Refresh, because Status is cached
                    // and changes only after Refresh.
                    while (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        Thread.Sleep(1000);
                        sc.Refresh();
                    }
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);
                    OnStepInProgress(false, "Service stopped");
                }

                // This is reached with Stopped after the stop above or when the service was
                // already stopped. Any other state, such as Paused, skips the update and reports
                // the revert message.
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    InstallPathUtil installPathUtil = new InstallPathUtil(InstallatedPath);
                    // Service files go first. If that step fails, the web files are not touched
                    // and the service is left stopped.
                    if (OverWriteWindowsFiles(installPathUtil.GetWindowsFilesDirectoryPath()))
                        result = true;
                    else
                    {
                        result = false;
                        return result;
                    }
                     

                    if (OverWriteWebFiles(installPathUtil.GetWebClientFilesDirectoryPath()))
                        result = true;
                    else
                    {
                        result = false;
                        return result;
                    }

                    if (sc.Status.Equals(ServiceControllerStatus.Stopped) || sc.Status.Equals(ServiceControllerStatus.StopPending))
                    {
                        OnStepInProgress(false, "Staring service");
                        sc.Start();
                    }

                    // This call blocks without a timeout until the service reports Running.
                    sc.WaitForStatus(ServiceControllerStatus.Running);
                }
                else
                    OnStepInProgress(true, "Unable to stop service please manually stop service and run this application again");
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                MessageBox.Show(ex.Message, "error", MessageBoxButtons.OK);
                result = false;
            }
            Tracer.LogExit(result);
            return result;
        }

        public bool OverWriteWindowsFiles(string destinationPath)
        {
            Tracer.LogEntrace(destinationPath);
            bool result = false;

            string source = Common.GetWindowsFileDirectoryPath();
            if (source != null)
            {
                string[] files = Directory.GetFiles(source);
                foreach (string s in files)
                {
                    // For example, Service.exe is copied and Settings.xml is skipped, so XML files
                    // already at the destination are kept.
                    if (!Path.GetExtension(s).Equals(xmlFile))
                    {
                        try
                        {
                            // Existing files are overwritten. A file that fails to copy is only
                            // logged, and the method still returns true.
                            File.Copy(s, (Path.Combine(destinationPath, Path.GetFileName(s))), true);
                            OnStepInProgress(false, "Updating file");
                        }
                        catch (Exception ex)
                        {
                            Tracer.LogException(ex);
                        }
                    }
                }
                result = true;
            }
            else
                result = false;



            Tracer.LogExit(result);
            return result;
        }

        public bool OverWriteWebFiles(string webServiceFolderPath)
        {
            Tracer.LogEntrace(webServiceFolderPath);
            bool returnValue = false;
            // The settings file sits in the parent of the web folder, so deleting the web files
            // below leaves it intact.
            string _webCommonSettingPath = Path.Combine(new DirectoryInfo(webServiceFolderPath).Parent.FullName, CommonVariableConstants.webCommonSettingXml);
            if (_webCommonSettingPath != null)
            {

                XElement xmlDoc = XElement.Load(_webCommonSettingPath);
                // A missing attribute makes .Value throw, and the exception reaches StartUpdate's
                // catch.
                serverId = xmlDoc.Attribute("serverID").Value;
                alias = xmlDoc.Attribute("alias").Value;
                // Only files directly in the folder are deleted; subfolders are left. Failures are
                // logged and the loop goes on.
                foreach (string file in (Directory.GetFiles(webServiceFolderPath)))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                    }
                }
                string source = Common.GetWebClientFilesDirectoryPath();
                FileUtil.CopyDirectory(source, webServiceFolderPath, true);
                OnStepInProgress(false, "Updating files");
                // The SSL state is looked up first because GetUrl takes it as input.
                bool isSSl = WebSiteConfig.WebConfigIIS.IsSSLEnabled(this.serverId, this.alias);
                string targetURL = WebSiteConfig.WebConfigIIS.GetUrl(serverId, alias, isSSl);
                targetpath = targetURL + WebSiteConfig.WebConfig.VirtualDirectoryValidation;

                returnValue = true;
            }
            else
                returnValue = false;
            Tracer.LogExit(returnValue);
            return returnValue;
        }
    }
}
