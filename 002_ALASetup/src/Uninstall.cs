/*
 * Removes an installed product in a fixed order and reports each step to a listener through the
 * StepInProgress event. StartUninstall first uninstalls the Windows service; only if that succeeds
 * does it remove the IIS site or virtual directory, then the database when a SQL server name is
 * configured, then the start-menu shortcuts, and finally the install directory. The constructor
 * captures the install path, the IIS site id and the alias that these steps share. Failures after
 * the service step are logged and not rethrown, so the result reflects only the service removal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalneTro;
using System.IO;
using Microsoft.Web.Administration;
using System.Runtime.InteropServices;
using System.DirectoryServices;
using ElreVan.Utilities;
using ElreVan.ElreVanSystem.Configuration.Install;
using Microsoft.Win32;

namespace ALASetup
{
    public class Uninstall
    {
        #region PInvokes
        /// <summary>
        /// Folder id handed to SHGetSpecialFolderPath in DeleteShortCut to get the common
        /// (all-users) start menu path.
        /// </summary>
        const int CSIDL_COMMON_STARTMENU = 0x16;  //Start Menupath
        [DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner,[Out] System.Text.StringBuilder lpszPath, int nFolder, bool fCreate);
        #endregion

        /// <summary>
        /// Raised before each step with a message for the UI; Revert is true only for the error that
        /// stops the service step.
        /// </summary>
        public event UnInstallStepInProgressHandler StepInProgress;

        void OnStepInProgress(bool revert, string messageTodisplay)
        {
            // Raising is skipped when no handler is attached, so the uninstall also runs without a
            // listener.
            if (StepInProgress != null)
            {
                StepInProgressEventArgs args = new StepInProgressEventArgs();
                args.Revert = revert;
                args.MessageToDisplay = messageTodisplay;
                StepInProgress(this, args);
            }
        }


        /// <summary>
        /// Root directory that is removed recursively as the last step.
        /// </summary>
        private string installPath = string.Empty;        
        /// <summary>
        /// IIS site id: parsed as a long for the IIS 7+ lookup, and used as a metabase path segment
        /// for IIS 6 and below.
        /// </summary>
        private String serverID = String.Empty;
        /// <summary>
        /// Empty means remove the whole site; otherwise only the application with this name under
        /// the site root is removed.
        /// </summary>
        private String alias = String.Empty;

        public Uninstall(string installPath, string serverID, string alias)
        {
            Tracer.LogEntrace();
            this.installPath = installPath;
            this.serverID = serverID;
            this.alias = alias;
            Tracer.LogExit();

        }

        /// <summary>
        /// Returns false only when the service uninstall fails, and in that case nothing else is
        /// touched. Once the service is gone it returns true even if later steps fail, since those
        /// steps log and continue.
        /// </summary>
        public bool StartUninstall()
        {
            Tracer.LogEntrace();
            bool isUnInstallSuccess = false;
            
            Tracer.Log("Uninstalling AlertAnalyzer Service  ");
            OnStepInProgress(false, "Stopping AlertAnalyzerService....");
            bool serviceRemoved;
            // A throw from the service control manager (Windows') ends the uninstall here too.
            try { serviceRemoved = WindowsServiceHelper.UnInstallService(ServiceInformation.SeriviceName); }
            catch (Exception ex) { Tracer.LogException(ex); OnStepInProgress(true, ex.Message); serviceRemoved = false; }
            if (serviceRemoved == true)
            {
                isUnInstallSuccess = true;
                // Web removal runs only after the service is gone.
                DeleteWebSiteOrVirtualDir(serverID, alias);
            }
            else
            {
                isUnInstallSuccess = false;
                return isUnInstallSuccess;
            }

            Tracer.Log("Delete alert analyzer database instance  ");
            // A missing server name means no database is configured, so this step and its progress
            // message are skipped.
            if (!String.IsNullOrEmpty(SQLDBConnection.ServerNameWithInstance))
            {
                OnStepInProgress(false, "Deleting database instance from SQL Server....");
                QuaberioDBUtil.DeleteQUABERIODataBase();
            }

            Tracer.Log("Delete shortcut from start menu");
            OnStepInProgress(false, "Deleting shortcut from start menu.....");
            DeleteShortCut();

            //Delete the files from the installation directory
            Tracer.Log("Delete files from installation path");
            OnStepInProgress(false, "Removing the installed files.....");
            DeleteFiles(installPath);
            Tracer.LogExit(isUnInstallSuccess);
            return isUnInstallSuccess;
        }

        private void DeleteWebSiteOrVirtualDir(string websiteIdentifier, string alias)
        {
            Tracer.LogEntrace(websiteIdentifier, alias);
            try
            {
                int? iisVersionNumber;
                iisVersionNumber = GetIISVersion();
                // A missing registry key yields null and falls to the IIS 7+ branch, while a
                // MajorVersion of 0 takes the legacy branch. Example: MajorVersion 6 uses the
                // metabase path, and 10 uses ServerManager.
                if ((iisVersionNumber.HasValue)
                   && (iisVersionNumber.Value < 7))
                {
                    // Code for deleting the Virtual directory and web site under IIS 6 or less.
                    DirectoryEntry entryToRemove = null;
                    if (string.IsNullOrEmpty( alias ))
                        entryToRemove = new DirectoryEntry("IIS://localhost/w3svc/" + websiteIdentifier);
                    else
                        entryToRemove = new DirectoryEntry("IIS://localhost/w3svc/" + websiteIdentifier + @"/root/" + alias);
                    using (entryToRemove)
                        entryToRemove.DeleteTree();
                }
                else
                {
                    //Code for Deleting the virtual directory and web site under IIS 7 or Greater.
                    using (ServerManager manager = new ServerManager())
                    {
                        // The id is the site's number, alone or after the last '/' ("/w3svc/1"); anything
                        // else makes long.Parse throw, and the catch below logs it.
                        Site currentSite = GetSiteWithThisId(manager,websiteIdentifier);                    
                        // When no site matches, nothing is removed, but CommitChanges below still
                        // runs.
                        if (currentSite != null)
                            if (string.IsNullOrEmpty( alias ))
                            {
                                OnStepInProgress(false, "Deleting the web site....");
                                manager.Sites.Remove(currentSite);
                            }
                            else
                            {
                                // Applications are keyed by path, so the alias gets a leading slash to
                                // match "/alias".
                                Microsoft.Web.Administration.Application webApplication = currentSite.Applications["/" + alias];
                                if (webApplication != null)
                                {
                                    OnStepInProgress(false,"Deleting the virtual directory....");
                                    currentSite.Applications.Remove(webApplication);
                                }
                            }
                        // Removals are only staged on the ServerManager until this call writes them to
                        // the configuration.
                        manager.CommitChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // All IIS errors are swallowed so that the uninstall goes on to the database and
                // the files.
                Tracer.LogException(ex);
            }
            Tracer.LogExit();
        }

        private int? GetIISVersion()
        {
            Tracer.LogEntrace();
            int? versionNumber = null;
            // Checks the native registry view first and falls back to the 32-bit redirected node.
            RegistryKey iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp", false);
            if (iisKey == null)
                iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\InetStp", false);
            
            if (iisKey != null)
            {
                // An absent MajorVersion value returns the default 0 rather than null, so the
                // result is null only when neither key exists.
                Object iisVersion = iisKey.GetValue("MajorVersion", 0);
                if (iisVersion != null)
                    versionNumber = (int)iisVersion;
            }
            Tracer.LogExit(versionNumber);
            return versionNumber;
        }

        private Site GetSiteWithThisId(ServerManager manager,string websiteIdentifier)
        {
            Tracer.LogEntrace(manager, websiteIdentifier);
            // Returns the first site whose numeric Id equals the parsed identifier, or null when
            // none match.
            foreach (Site MySite in manager.Sites)
                if (MySite.Id.Equals(long.Parse(websiteIdentifier.Substring(websiteIdentifier.LastIndexOf('/') + 1))))
                {
                    Tracer.LogExit(MySite.Name);                    
                    return MySite;
                }
            Tracer.LogExit("NULL");
            return null;
        }

        private void DeleteFiles(string path)
        {
            Tracer.LogEntrace(path);
            try
            {
                // A missing directory is not an error; delete errors such as locked files are
                // logged and not rethrown.
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit();
        }
        
        void DeleteShortCut()
        {
            Tracer.LogEntrace();
            string firstShortCutFolderPath = string.Empty;
            string secondShortCutFolderPath = string.Empty;
            string thirdShortCutFolderPath = string.Empty;

            // The 260-character buffer is filled by the shell call with the common start menu
            // path.
            StringBuilder StartMenu = new StringBuilder(260);  //Start Menu Path            
            SHGetSpecialFolderPath(IntPtr.Zero,StartMenu, CSIDL_COMMON_STARTMENU, false);
            string startMenuPath = StartMenu.ToString();

            //2 locations are possible, thirdShortCutFolderPath is for fresh installation of 6.10
            //secondShortCutFolderPath is for upgraded installation of 6.9 to 6.10
            
            secondShortCutFolderPath = Path.Combine(startMenuPath, "Programs\\Elrevan Solutions");
            thirdShortCutFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Elrevan Solutions");

            // Only one shortcut folder is removed: the Programs folder under the common start menu
            // is preferred, and the user Programs folder is tried only when the first is absent.
            // Each branch also sets a parent-level folder for the cleanup below.
            if (Directory.Exists(secondShortCutFolderPath))
            {
                firstShortCutFolderPath = Path.Combine(startMenuPath, "Elrevan Solutions");
                try
                {
                    Directory.Delete(secondShortCutFolderPath, true);
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }
            }
            else if (Directory.Exists(thirdShortCutFolderPath))
            {                
                firstShortCutFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Programs\\Elrevan Solutions");

                try
                {
                    Directory.Delete(thirdShortCutFolderPath, true);
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }
            }


            // The parent folder is deleted only when no .lnk files remain anywhere beneath it, so
            // other shortcuts kept there survive.
            int totalFilesInFirstShortCutFolderPath = 0;

            if (!String.IsNullOrEmpty(firstShortCutFolderPath) && Directory.Exists(firstShortCutFolderPath))
            {               
                
                string[] files1 = Directory.GetFiles(firstShortCutFolderPath, "*.lnk", SearchOption.AllDirectories);
                foreach (string s in files1)
                    totalFilesInFirstShortCutFolderPath++;

                if (totalFilesInFirstShortCutFolderPath.Equals(0))
                    if (Directory.Exists(firstShortCutFolderPath))
                    {
                        try
                        {
                            Directory.Delete(firstShortCutFolderPath, true);
                        }
                        catch (Exception ex)
                        {
                            Tracer.LogException(ex);
                        }
                    }
            }
            Tracer.LogExit();
        }
    }
}
