/*
 * Installs the product in a fixed order. StartInstallaion copies the Windows and web-client file
 * trees, records the SQL server details, creates and seeds the database, and applies group-policy
 * settings from the scope list. It then reinstalls the Windows service, adds the service shortcut,
 * and builds either a new IIS website or a virtual directory under an existing site, optionally
 * binding SSL, before writing two small XML settings files. Every stage reports through
 * StepInProgress, and a message with Revert set to true marks a failure the host can answer by
 * calling RevertInstallation. Rollback reads the IIS details and install path that the constructor
 * and StartInstallaion filled in, so it should follow an install attempt. InstallPreRequirements
 * is a separate static check that tells the caller which platform pieces are missing.
 */
#region All Imports used are listed below....

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

using ElreVan.ElreVanSystem.Configuration.Install;

using IWshRuntimeLibrary;

using GalneTro;

using ElreVan.Utilities;
using WebSiteConfig;

using WebSiteConfig.Exceptions;
#endregion


namespace ALASetup
{
    /// <summary>
    /// One instance carries the settings for one installation; the same instance must be used for
    /// RevertInstallation because rollback reads its install path and IIS details.
    /// </summary>
    public class Install
    {
        #region Private member variables

        /// <summary>
        /// Folder id for the all-users Start menu, passed to SHGetSpecialFolderPath; shortcuts go
        /// under its Programs subfolder so that every user of the machine sees them.
        /// </summary>
        private const int CSIDL_COMMON_STARTMENU = 0x16;
        /// <summary>
        /// Captured when the object is built; CopyDirectory grants this account permissions on
        /// every destination folder it creates.
        /// </summary>
        private string currentlyLoggedInUser = EnvironmentInfo.GetCurrentlyLoggedInUser();
        /// <summary>
        /// Root of everything installed; icon paths are built from it, and RevertInstallation
        /// deletes this whole tree.
        /// </summary>
        private string installPath = string.Empty;
        /// <summary>
        /// Filled only at the very end of a StartInstallaion run that reaches the settings-file
        /// step.
        /// </summary>
        public string WebClientFilesDirectoryPath = string.Empty;
        /// <summary>
        /// Set by CreateWebClientShortCut to the login page URL, and only when the Start-menu
        /// Programs folder exists.
        /// </summary>
        public string targetpath = String.Empty;
        /// <summary>
        /// Filled only in the virtual-directory branch, so for a new website the websettings file
        /// gets an empty alias attribute.
        /// </summary>
        private string aliasName = string.Empty;
        /// <summary>
        /// Holds either the identifier IIS returned for a new site or the caller's existing site
        /// identifier; written out to the websettings file.
        /// </summary>
        private string serverID = string.Empty;
        /// <summary>
        /// Overwritten by every CopyDirectory call, including the recursive ones, so it ends up
        /// holding the last destination folder visited.
        /// </summary>
        private string userFolderPath = string.Empty;
        private SQLServerType dbSqlServerType;

        /// <summary>
        /// Raw scope strings; StartInstallaion parses each into a ScopeDetails before seeding the
        /// database and group policy.
        /// </summary>
        private List<string> lstScopeDetailsAsString;

        private IISConfigurationDetails iisConfigurationDetails;

        /// <summary>
        /// Must contain the AppConfiguration keys (server, user name, password); a missing key throws
        /// inside the database stage and ends the install there.
        /// </summary>
        private Dictionary<string, string> sqlServerDetails;

        
        /// <summary>
        /// Writes the folder path into the caller's buffer; callers pass a 260-character
        /// StringBuilder, and fCreate is false, so the folder is not created if absent.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath,
                                          int nFolder, bool fCreate);

        #endregion

        #region Public Events

        /// <summary>
        /// Raised for every progress line and every error; subscribers tell the two apart by the
        /// Revert flag.
        /// </summary>
        public event StepInProgressHandler StepInProgress;

        #endregion

        #region Public Functions

        /// <summary>
        /// Only stores its arguments; sqldetails and the scope list must be non-null because their
        /// Count is read in the trace call.
        /// </summary>
        public Install(string installPath, SQLServerType dbSqlServerType, Dictionary<string, string>  sqldetails, List<string> lstScopeDetailsAsString, IISConfigurationDetails iisConfigurationDetails)
        {
            Tracer.LogEntrace(installPath, dbSqlServerType, sqldetails.Count, lstScopeDetailsAsString.Count);

            this.installPath = installPath;
            this.dbSqlServerType = dbSqlServerType;
            this.sqlServerDetails = sqldetails ;
            this.iisConfigurationDetails = iisConfigurationDetails;
            this.lstScopeDetailsAsString = lstScopeDetailsAsString;

            Tracer.LogExit();
        }

        /// <summary>
        /// Starting installation
        /// </summary>
        /// <returns>Sucess or Fail.</returns>
        public bool StartInstallaion()
        {
            // Runs the stages in dependency order and returns false at the first hard failure, so
            // later stages never start. Partial work is left on disk for RevertInstallation to
            // remove.
            Tracer.LogEntrace("ALASetup");
            bool installationCompleted = false;

            //Installation directories
            InstallPathUtil installPaths = new InstallPathUtil(installPath);

            //Copy windows file directory
            Tracer.Log("***** Copying windows files directory *****");
            // The Windows files are copied first because the database step receives this same
            // destination folder.
            if (!CopyDirectory(Common.GetWindowsFileDirectoryPath(), installPaths.GetWindowsFilesDirectoryPath()))
            {
                OnStepInProgress(true, "Windows File directory could not be created");
                installationCompleted = false;
                Tracer.LogExit(installationCompleted);
                return installationCompleted;
            }
            installationCompleted = true;

            //Copy Webclient File directory
            Tracer.Log("Copying web client files directory");
            if (!CopyDirectory(Common.GetWebClientFilesDirectoryPath(), installPaths.GetWebClientFilesDirectoryPath()))
            {
                OnStepInProgress(true, "Web client File directory could not be created");
                installationCompleted = false;
                Tracer.LogExit(installationCompleted);
                return installationCompleted;
            }
            installationCompleted = true;

            //Create DB
            Tracer.Log("Creating Db");
            try
            {
                // Records the server, user name and password with a UTC timestamp string before the
                // database is created.
                SQLDBConnection.StoreSqlServerinfo(sqlServerDetails[AppConfiguration.sqlServerKey], sqlServerDetails[AppConfiguration.sqlUserNameKey], sqlServerDetails[AppConfiguration.sqlPasswordKey],DateTime.Now.ToUniversalTime().ToString());
                string windowsFilesDirectoryPath = installPaths.GetWindowsFilesDirectoryPath();
                // Receives the freshly copied Windows files folder, which is why both copies must
                // have succeeded first.
                QuaberioDBUtil.CreateQuaberioDB(dbSqlServerType, windowsFilesDirectoryPath);
                OnStepInProgress(false, "Started intialising Database with necessary details.");
                Tracer.LogExit();

                //get ScopeDetails from Json format
                var lstScopeDetails = new List<ScopeDetails>();
                // Each scope string is parsed on its own; one string that cannot be parsed throws,
                // and the catch below ends the installation.
                foreach(var scopeString in lstScopeDetailsAsString)
                    lstScopeDetails.Add(ScopeDetails.GetScopeDetails(scopeString));

                Tracer.Log("Enter Initialisation of details in DB");
                OnStepInProgress(false, "Initialising settings in DB.");

                // Seeds the new database with the parsed scopes; group policy is updated only
                // after this succeeds, from the same list.
                QuaberioDBUtil.UpdateInitialDetailsInDB(dbSqlServerType, windowsFilesDirectoryPath,lstScopeDetails);

                Tracer.Log("Enter Setting Prerequisite Settings.");
                OnStepInProgress(false, "Started Setting Prerequisite Settings.");

                SetPrerequiesiteSettings(lstScopeDetails);
            }
            catch (Exception exc)
            {
                // Any failure while creating or seeding the database or updating group policy is
                // reported with Revert set, and the service and IIS steps are skipped.
                Tracer.LogException(exc);
                OnStepInProgress(true, exc.Message);
                return false;
            }

            Tracer.Log("Installing service");
            OnStepInProgress(false, "Installing Windows Service...");
            // No message is raised here when InstallService returns false, because it has already
            // reported it with Revert set; a throw from the service control manager is reported here.
            try { if (!InstallService(installPaths.GetJALTServiceExePath())) return false; }
            catch (Exception exc) { Tracer.LogException(exc); OnStepInProgress(true, exc.Message); return false; }
            Tracer.Log("Success fully installed Windows Service.");

            // Create a shortcut for windows service
            CreateShortcut(installPaths.GetWindowsFilesDirectoryPath());

            Tracer.Log("Creating Web Service");
            OnStepInProgress(false, "Creating Web Service...");
            // The ASP.NET registration runs before any site is created, so the new site or
            // directory can use it.
            try { WebSiteConfig.WebConfigIIS.InstallAspVersion(); }
            catch (AspNetRegistrationException exc) { Tracer.LogException(exc); OnStepInProgress(true, exc.Message); return false; }
            
            //  ASP 2.0 need to enable ib IIS 6..
            if (6 >= WebSiteConfig.WebConfigIIS.GetIISVersion())
            {
                OnStepInProgress(false, "Enabling ASP2 in IIS6");

                WebSiteConfig.WebConfigIIS.EnableAspVersion();
            }
            return CreateWebClient();
        }

        /// <summary>
        /// The IIS step: creates the web site or the virtual directory over the copied web client
        /// files, makes the login shortcut and writes the two settings files into QUABERIO\Config.
        /// </summary>
        public bool CreateWebClient()
        {
            Tracer.LogEntrace();
            bool installationCompleted = false;
            InstallPathUtil installPaths = new InstallPathUtil(installPath);
            // A new website is created when IsVirtualDirectory is false; otherwise a virtual
            // directory is added under the existing site named by websiteIdentifier.
            if (iisConfigurationDetails.IsVirtualDirectory == false)
            {
                try
                {
                    string urlOfSite = string.Empty;
                    // urlOfSite comes back by reference and is appended to the error text; an
                    // empty or null identifier is treated as the name already being taken.
                    serverID = WebSiteConfig.WebConfigIIS.CreateWebSite(iisConfigurationDetails.websitename, iisConfigurationDetails.port, iisConfigurationDetails.IPaddress,
                                                                         iisConfigurationDetails.hostHeader, installPaths.GetWebClientFilesDirectoryPath(), ref urlOfSite);
                    if (string.IsNullOrEmpty(serverID))
                    {
                        OnStepInProgress(true, "Could not create website as website exists with the same name. or" + urlOfSite);
                        installationCompleted = false;
                        Tracer.LogExit(urlOfSite, installationCompleted);
                        return installationCompleted;
                    }
                    
                    installationCompleted = true;
                    WebSiteConfig.WebConfigIIS.AddPagesInDocuments(serverID, string.Empty, "ALASetup");
                    // The new identifier is written back into the shared details so the site-name
                    // lookup below and RevertInstallation address this site.
                    iisConfigurationDetails.websiteIdentifier = serverID;

                    if (iisConfigurationDetails.IsSSLEnabled)
                        EnableSSL(serverID, iisConfigurationDetails.thumbPrint, iisConfigurationDetails.SSLPort);

                    // Create a shortcuts for webclient
                    CreateWebClientShortCut(serverID, string.Empty, installPaths.GetWebClientFilesDirectoryPath());

                }
                catch (Exception exc)
                {
                    OnStepInProgress(true, exc.Message);
                    Tracer.LogException(exc);
                    return false;
                }
            }
            else
            {
                string urlOfSite = string.Empty;
                // The caller's site identifier and alias are used directly; aliasName is set only
                // here.
                serverID = iisConfigurationDetails.websiteIdentifier;
                aliasName = iisConfigurationDetails.alias;

                if (!WebSiteConfig.WebConfigIIS.CreateVirtualDirectory(iisConfigurationDetails.websiteIdentifier,
                                                                        iisConfigurationDetails.alias,
                                                                        installPaths.GetWebClientFilesDirectoryPath(), ref urlOfSite))
                {
                    OnStepInProgress(true, "Could not create website as website exists with the same name. or" + urlOfSite);
                    installationCompleted = false;
                    Tracer.LogExit(urlOfSite, installationCompleted);
                    return installationCompleted;
                }
                installationCompleted = true;
                WebSiteConfig.WebConfigIIS.AddPagesInDocuments(iisConfigurationDetails.websiteIdentifier, iisConfigurationDetails.alias, "ALASetup");

                // SSL is bound only when it was requested and the existing site does not already
                // have it, so an existing site's binding is not replaced.
                if (iisConfigurationDetails.IsSSLEnabled && !WebSiteConfig.WebConfigIIS.IsSSLEnabled(iisConfigurationDetails.websiteIdentifier))
                    EnableSSL(iisConfigurationDetails.websiteIdentifier, iisConfigurationDetails.thumbPrint, iisConfigurationDetails.SSLPort);

                // Create a shortcuts for webclient
                CreateWebClientShortCut(iisConfigurationDetails.websiteIdentifier, iisConfigurationDetails.alias, installPaths.GetWebClientFilesDirectoryPath());
            }

            // Two XML files are written into the QUABERIO folder. With serverID "3" and no alias, the
            // first file is a websettings element carrying serverID="3" and alias="".
            var QUABERIODirectoryPath = installPaths.GetQUABERIODirectoryPath();
            XElement webCommonSetting = new XElement("websettings");

            webCommonSetting.Add(new XAttribute("serverID", serverID));
            webCommonSetting.Add(new XAttribute("alias", aliasName));
            var webSettingsFilePath = Path.Combine(QUABERIODirectoryPath, CommonVariableConstants.webCommonSettingXml);
            Directory.CreateDirectory(Path.GetDirectoryName(webSettingsFilePath));
            webCommonSetting.Save(webSettingsFilePath);

            XElement remotingScope = new XElement("remotingscopesettings");

            // Looks up the name from websiteIdentifier, which both branches have set by now, so
            // the name matches the site actually used.
            var siteName = WebSiteConfig.WebConfigIIS.GetWebSiteNameForThisIdentifier(iisConfigurationDetails.websiteIdentifier);

            remotingScope.Add(new XElement("websitename", siteName));
            remotingScope.Add(new XElement("aliasname", iisConfigurationDetails.alias));
            var srvRemotingFilePath = Path.Combine(QUABERIODirectoryPath, CommonVariableConstants.remotingScopeXml);
            remotingScope.Save(srvRemotingFilePath);

            // Exposed only after every earlier step has run.
            WebClientFilesDirectoryPath = installPaths.GetWebClientFilesDirectoryPath();
            Tracer.LogExit(installationCompleted);
            return installationCompleted;
        }

        /// <summary>
        /// Copies a folder tree recursively, overwriting existing files. Each destination is
        /// created if needed and given permissions for the logged-in user before files go in. A
        /// missing source or any exception is reported with Revert set and returns false.
        /// </summary>
        private bool CopyDirectory(string sourcePath, string destinationPath)
        {
            Tracer.LogEntrace(sourcePath, destinationPath);

            bool installationCompleted = true;

            try
            {
                // Both paths are normalised to end with a backslash, so a source given as C:\src
                // becomes C:\src\ whichever form the caller used.
                sourcePath = sourcePath.EndsWith(@"\") ? sourcePath : sourcePath + @"\";
                destinationPath = destinationPath.EndsWith(@"\") ? destinationPath : destinationPath + @"\";

                userFolderPath = destinationPath;
                if (Directory.Exists(sourcePath))
                {
                    if (!Directory.Exists(destinationPath))
                        Directory.CreateDirectory(destinationPath);

                    // Permissions are set on each level of the tree, because every recursive call
                    // passes through this line for its own destination.
                    ADUsers.SetFolderPermission(userFolderPath, currentlyLoggedInUser);

                    foreach (string file in Directory.GetFiles(sourcePath))
                    {
                        string name = Path.GetFileName(file);
                        OnStepInProgress(false, "Copying file - " + name + " to temporary loaction");
                        // The overwrite flag lets a repeated install replace files left by an
                        // earlier run instead of throwing.
                        System.IO.File.Copy(file, Path.Combine(destinationPath, new System.IO.FileInfo(file).Name), true);
                    }

                    // Each subfolder is copied into a same-named folder under the destination by a
                    // recursive call; one that fails leaves the whole copy failed.
                    foreach (string directories in Directory.GetDirectories(sourcePath))
                        installationCompleted &= CopyDirectory(directories, Path.Combine(destinationPath, new System.IO.DirectoryInfo(directories).Name));
                }
                else
                {
                    OnStepInProgress(true, string.Format("Source path {0} could not be found", sourcePath));
                    Tracer.Log("Source path could not be found - '{0}'", sourcePath);
                    installationCompleted = false;
                }
            }
            catch (Exception exc)
            {
                OnStepInProgress(true, exc.Message);
                Tracer.LogException(exc);
                installationCompleted = false;
                Tracer.LogExit(installationCompleted);
                return installationCompleted;
            }
            Tracer.LogExit(installationCompleted);

            return installationCompleted;
        }

        /// <summary>
        /// Group-policy changes are driven by the parsed scopes; the trace logs the count of the
        /// raw string list, which holds the same number of entries.
        /// </summary>
        private void SetPrerequiesiteSettings(List<ScopeDetails> lstScopeDetails)
        {
            Tracer.LogEntrace(lstScopeDetailsAsString.Count);

            //update the GPO policies.
            GPO.UpdateGPoSettings(lstScopeDetails);

            Tracer.LogExit();
        }

        //Installing Service
        //=====================
        public bool InstallService(string serviceExecutingPath)
        {
            // An existing registration under the service name is removed first, so a rerun
            // re-registers the service with the newly copied executable path.
            Tracer.LogEntrace(serviceExecutingPath);
            bool installationSucess = false;
            if (IsServiceInstalled(CommonVariableConstants.SERVICE_NAME))
            {
                WindowsServiceHelper.UnInstallService(CommonVariableConstants.SERVICE_NAME);
                OnStepInProgress(false, "Service already installed.Shutting down existing service");
            }

            if (!WindowsServiceHelper.InstallService(serviceExecutingPath, CommonVariableConstants.SERVICE_NAME,
                                                     "Service is responsible for Account Lockout Analysis", null, null,
                                                     ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerDisplayName))
            {
                OnStepInProgress(true, "Service could not be installed");
                installationSucess = false;
                Tracer.LogExit(installationSucess);
                return installationSucess;
            }
            installationSucess = true;
            Tracer.LogExit(installationSucess);
            return installationSucess;
        }

        /// <summary>
        /// Linear scan of all installed services, matching the service name case-insensitively;
        /// display names are not compared.
        /// </summary>
        private bool IsServiceInstalled(string serviceName)
        {
            Tracer.LogEntrace(serviceName);

            ServiceController[] allServices = ServiceController.GetServices();
            foreach (ServiceController service in allServices)
               if (service.ServiceName.Equals(serviceName, StringComparison.InvariantCultureIgnoreCase))
                {
                    Tracer.LogExit(true);
                   return true;                    
                }

           Tracer.LogExit(false);
            return false;
        }

        /// <summary>
        /// Create a shortcut for windows service
        /// </summary>
        /// <param name="windowsServiceFolderPath">Windowsservice Constants.path</param>
        public void CreateShortcut(string windowsServiceFolderPath)
        {
            // The per-user Programs path read first is replaced by the all-users Start menu
            // Programs path, so the shortcut is shared by all users. If that Programs folder does
            // not exist, no shortcut is created and no message is raised.
            Tracer.LogEntrace(windowsServiceFolderPath);
            string pathOfProgramFolder =  Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            var path = new StringBuilder(260);
            // Without shell32 (Windows') no start menu is known, as when it has no Programs folder.
            try { SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_STARTMENU, false); } catch (DllNotFoundException exc) { Tracer.LogException(exc); }
            var startupFolder = path.ToString();
            
            pathOfProgramFolder=Path.Combine(startupFolder, "Programs");
            if (Directory.Exists(pathOfProgramFolder))
            {
                
                // A vendor subfolder under Programs holds both shortcuts, so DeleteShortCut can
                // remove them together by deleting this one folder.
                pathOfProgramFolder = Path.Combine(pathOfProgramFolder, "Elrevan Solutions");

                if (!Directory.Exists(pathOfProgramFolder))
                {
                    OnStepInProgress(false, "Created Directory Elrevan Solutions in ProgramData path-" + pathOfProgramFolder);
                    Directory.CreateDirectory(pathOfProgramFolder);

                }
                var shell = new WshShellClass();

                IWshShortcut shortcut =
                    (IWshShortcut)shell.CreateShortcut(Path.Combine(pathOfProgramFolder,
                                                                    "ElreVan_Account_Lockout_Analyzer.lnk"));

                // The target is the service executable in the folder passed in; the icon comes
                // from the QUABERIO folder under the install path.
                shortcut.TargetPath = Path.Combine(windowsServiceFolderPath, ElreVan.Common.AppFileList.ElreVanAccountLockoutAnalyzerService);
                shortcut.IconLocation = Path.Combine(installPath, Path.Combine("QUABERIO", "ElreVan.ico"));
                shortcut.Arguments = string.Empty;
                OnStepInProgress(false, "Creating shortcut for default program");
                shortcut.Save();
            }
            Tracer.LogExit();
        }
       
        /// <summary>
        /// Enable SSL for the web site
        /// </summary>
        /// <param name="serverId">Identifier</param>
        /// <param name="thumbPrint">Thumbprint  of the certificate</param>
        /// <param name="SSLPort">SSLPort to listen web site</param>
        public void EnableSSL(string serverId, string thumbPrint, string SSLPort)
        {
            // Chooses the IIS 6 routine for versions below 7 and the IIS 7 routine for 7 and later.
            // A null version matches neither comparison, so nothing is called.
            Tracer.LogEntrace(serverId, thumbPrint, SSLPort);

            int? version = WebSiteConfig.WebConfigIIS.GetIISVersion();

            if (7 > version)
                WebSiteConfig.WebConfigIIS.EnableSSLiis6(thumbPrint, serverId, SSLPort);
            if (7 <= version)
                WebSiteConfig.WebConfigIIS.EnableSSLiis7(thumbPrint, serverId, SSLPort);

            Tracer.LogExit();
        }

        /// <summary>
        /// this method will create short cut for webclient application.
        /// </summary>
        /// <param name="siteID"></param>
        /// <param name="virDirectoryName"></param>
        /// <param name="webclientFolderPath"></param>
        public void CreateWebClientShortCut(string siteID, string virDirectoryName, string webclientFolderPath)
        {
            // Builds the login shortcut in the same shared Start-menu folder as the service
            // shortcut. If GetUrl returns base U, the shortcut and targetpath both become U
            // followed by /Login.aspx.
            Tracer.LogEntrace(siteID, virDirectoryName, webclientFolderPath);

            string pathOfProgramFolder = Environment.GetFolderPath(Environment.SpecialFolder.Programs);

            var path = new StringBuilder(260);
            // Without shell32 (Windows') no start menu is known, as when it has no Programs folder.
            try { SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_STARTMENU, false); } catch (DllNotFoundException exc) { Tracer.LogException(exc); }
            var startupFolder = path.ToString();      

            pathOfProgramFolder =  Path.Combine(startupFolder,"Programs");

            // SSL is checked on this exact site and alias, so the URL scheme matches the binding
            // that EnableSSL may have just added.
            bool sslEnabled = WebConfigIIS.IsSSLEnabled(siteID, virDirectoryName);

            string baseURL = WebSiteConfig.WebConfigIIS.GetUrl(siteID, virDirectoryName, sslEnabled);

            if (Directory.Exists(pathOfProgramFolder))
            {
                pathOfProgramFolder = Path.Combine(pathOfProgramFolder, "Elrevan Solutions");

                if (!Directory.Exists(pathOfProgramFolder))
                {
                    OnStepInProgress(false, "Created Directory Elrevan Solutions in ProgramData path-" + pathOfProgramFolder);
                    Directory.CreateDirectory(pathOfProgramFolder);
                }

                OnStepInProgress(false, "Creating shortcut to program");

                var shell = new WshShellClass();

                IWshShortcut shortcut =
                    (IWshShortcut)shell.CreateShortcut(Path.Combine(pathOfProgramFolder,
                                                                    "Account_Lockout_Analyzer.lnk"));

                shortcut.TargetPath = baseURL + "/Login.aspx";

                shortcut.IconLocation = Path.Combine(installPath,
                                                     Path.Combine(CommonVariableConstants.QUABERIO_FOLDER, "ElreVan.ico"));
                targetpath = baseURL + "/Login.aspx";
                shortcut.Save();

            }
            Tracer.LogExit();
        }


        #endregion

        #region Private Functions

        /// <summary>
        /// Forwards a progress message from another component to this class's subscribers as a
        /// plain progress line, never as a revert.
        /// </summary>
        private void installer_ProgressMessage(object sender, StepInProgressEventArgs eventArgs)
        {
            Tracer.LogEntrace(eventArgs.MessageToDisplay);

            OnStepInProgress(false, eventArgs.MessageToDisplay);

            Tracer.LogExit();
        }

        /// <summary>
        /// Every message is traced; when no handler is attached, the event is not raised and the
        /// message reaches the trace only.
        /// </summary>
        private void OnStepInProgress(bool revert, string messageTodisplay)
        {
            Tracer.LogEntrace(revert, messageTodisplay);

            if (StepInProgress != null)
            {
                var args = new StepInProgressEventArgs(){Revert = revert, MessageToDisplay = messageTodisplay};
                StepInProgress(this, args);
            }

            Tracer.LogExit();
        }

        //In case of installation failure user can revert this installation
        public void RevertInstallation()
        {
            Tracer.LogEntrace();
            OnStepInProgress(false, "Attempting to remove services files");
            try
            {
                if (IsServiceInstalled(CommonVariableConstants.SERVICE_NAME))
                    WindowsServiceHelper.UnInstallService(CommonVariableConstants.SERVICE_NAME);
            }
            catch (Exception exc)
            {
                // Without the service control manager (Windows') no service was installed.
                Tracer.LogException(exc);
            }
            OnStepInProgress(false, "Removing temporary files");
            if (Directory.Exists(installPath))
            {
                try
                {
                    // The three-second pause comes right after the service removal and before the
                    // recursive delete of the whole install folder.
                    System.Threading.Thread.Sleep(3000);
                    DirectoryInfo installpath = new DirectoryInfo(installPath);
                    installpath.Delete(true);
                }
                catch (Exception exc)
                {
                    Tracer.LogException(exc);
                }
            }

            OnStepInProgress(false, "Attempting to right website changes.");
            try
            {
                //delete web site added in IIS
                WebSiteConfig.WebConfigIIS.DeleteWebSiteOrVirtualDir(iisConfigurationDetails.websiteIdentifier,
                                                                        iisConfigurationDetails.alias);
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }

            OnStepInProgress(false, "Deleting shortcuts...");
            DeleteShortCut();

            OnStepInProgress(false, "Rollback complete...");

            Tracer.LogExit();
        }

        /// <summary>
        /// Removes the shared shortcut folder, checking the all-users Start menu first and the
        /// per-user Programs folder only when the first is absent. Deleting the folder removes both
        /// shortcuts at once.
        /// </summary>
        private void DeleteShortCut()
        {
            Tracer.LogEntrace();
            string desktopPath = string.Empty;
            string shortCutPath = string.Empty;
            string programFolderPath = string.Empty;
            try
            {
                var path = new StringBuilder(260);
                SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_STARTMENU, false);
                var startupFolder = path.ToString();      

                shortCutPath = Path.Combine(startupFolder, @"Programs\Elrevan Solutions");

                programFolderPath = Path.Combine(
                                               Environment.GetFolderPath(Environment.SpecialFolder.Programs),
                                               @"Elrevan Solutions");

                if (Directory.Exists(shortCutPath))
                {

                    desktopPath = Path.Combine(startupFolder, @"Programs\Elrevan Solutions");
                    try
                    {
                        Directory.Delete(shortCutPath, true);
                    }
                    catch (Exception exc)
                    {
                        Tracer.LogException(exc);
                    }
                }
                else if (Directory.Exists(programFolderPath))
                {
                    desktopPath = Path.Combine(
                                                    Environment.GetFolderPath(Environment.SpecialFolder.Programs),
                                                    @"Elrevan Solutions");
                    try
                    {
                        Directory.Delete(programFolderPath, true);
                    }
                    catch (Exception exc)
                    {
                        Tracer.LogException(exc);
                    }

                }

                // Files are counted across all subfolders; the folder is removed only when the
                // count is zero and it still exists.
                int count = 0;
                if (desktopPath != string.Empty)
                {
                    foreach (var sc in Directory.GetFiles(desktopPath, "*.*", SearchOption.AllDirectories))
                        count++;

                    if ((count.Equals(0)) && Directory.Exists(desktopPath))
                    {
                        try
                        {
                            Directory.Delete(desktopPath, true);
                        }
                        catch (Exception exc)
                        {
                            Tracer.LogException(exc);
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
            Tracer.LogExit();
        }
        /// <summary>
        /// Returns which prerequisite message to show, or an empty string when nothing is missing.
        /// The .NET check comes first, so a machine missing both .NET 3.5 and IIS gets
        /// installIISndotnet, and IIS alone is checked only once .NET is present.
        /// </summary>
        public static string InstallPreRequirements()
        {
            Tracer.LogEntrace();
            string strNeedPreInstallation = string.Empty;

            if (!WebConfigIIS.IsDotNet3Point5Installed())
                strNeedPreInstallation = Common.installIISndotnet;
            else if (!WebConfigIIS.IsIISInstalled())
                strNeedPreInstallation = Common.installIIS;
            else
                strNeedPreInstallation = string.Empty;

            Tracer.LogExit(strNeedPreInstallation);

            return strNeedPreInstallation;
        }

        #endregion
    }
}
