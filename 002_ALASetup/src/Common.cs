/*
 * Holds the constants, wizard header and info texts, and folder names that the setup pages share,
 * plus helpers that turn those folder names into full paths beside the running assembly.
 * Everything is static or const, so callers read values through the class name and no instance is
 * needed. The path helpers each combine the executing assembly's directory with one folder-name
 * field, so those folders must sit next to it. ExecutingPath yields the same directory but keeps
 * it after the first read.
 */
#region Namespace...

using System;
using System.Linq;
using System.Reflection;
using System.IO;
using ElreVan.Utilities;
using System.Runtime.CompilerServices;

#endregion

namespace ALASetup
{
    /// <summary>
    /// Every member is static or const, so nothing has to be created first; the only state is the
    /// cached executingPath.
    /// </summary>
    public class Common
    {
        #region Members...

        #region fields

        /// <summary>
        /// A const is copied into each place that references it when that code is compiled, so
        /// changing one of these values takes a rebuild of all code using it; the readonly static
        /// fields further down are read at run time instead.
        /// </summary>
        public const string productName = "ElreVan Account Lockout Tool";
        /// <summary>
        /// Product and vendor words run together without spaces, a different value from
        /// productName.
        /// </summary>
        public const string ElreVanAccountLockoutTool = "ElreVanAccountLockoutTool";
        public const string ElreVanTechnologies = "ElreVanTechnologies";

        /// <summary>
        /// Bare file names with no folder; to locate the files they must be combined with a
        /// directory such as ExecutingPath.
        /// </summary>
        public const string ALASetupEXE = "ALASetup.exe";
        public const string AccountLockoutNotifierExe = "AccountLockoutNotifier.exe";

        /// <summary>
        /// Default SQL Server login name and password; as consts they follow the rebuild rule noted
        /// on productName.
        /// </summary>
        public const string defaultSqlServer_UserName = "ElreVanAdmin";
        public const string defaultSqlServer_Password = "<sql-password>";

        /// <summary>
        /// Windows keeps a service's key name and its display name as separate values, and here the
        /// two differ in wording, so they are not interchangeable.
        /// </summary>
        public const string JALTService = "ElreVanALAService";
        /// <summary>
        /// The service name of SQL Server's default (unnamed) instance.
        /// </summary>
        public const string Default = "MSSQLSERVER";
        public const string JALTServiceDispName = "ElreVan Account Lockout Tool";
        public const string ServiceDescription = "It will process the ElreVan Account Lockout Tool.";
        public const string AuthenticationFails = "User authentication failed.";
        /// <summary>
        /// Fixed drive letter and folder, not read from the environment, so it is the same on every
        /// machine whatever its actual Program Files folder is.
        /// </summary>
        public const string DefaultPath = @"C:\Program Files\ElreVanTechnologies";
        /// <summary>
        /// Relative path with no drive or leading separator, so Path.Combine with a root such as
        /// DefaultPath appends it under that root.
        /// </summary>
        public const string Imagespath = @"ElreVan Account Lockout Tool\WebServiceFiles\Images";

        /// <summary>
        /// Backing field for ExecutingPath; null means not yet computed.
        /// </summary>
        private static string executingPath = null;
        #endregion

        #region Execuing Path

        /// <summary>
        /// Gets the executing directory path.
        /// </summary>
        public static string ExecutingPath
        {
            // The first read calls Assembly.GetExecutingAssembly().Location and
            // Path.GetDirectoryName and stores the result, later reads return the stored string;
            // the assembly used is the one that contains Common.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //to avoid continous use of Assembly and Path class.
                if (executingPath == null)
                    executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return executingPath;
            }
        }
        #endregion

        #region Messages text's

        #region machineConnectedToDomainMsg
        /// <summary>
        /// Msg to invoke when ever the machine is not connected to domain.
        /// </summary>
        public readonly static string machineConnectedToDomainMsg = "The machine is not connected to a domain."
                                            + "\nPlease make sure that the machine is conneced to one of the "
                                            + "\ndomain in the forest.";

        #endregion

        #region onSetUpFormClosing
        /// <summary>
        /// Msg to invoke when ever the setup form is closed before the setup has finished.
        /// </summary>
        public readonly static string onSetUpFormClosing = "Please make sure that the setup has finished "
                                            + "\nsuccessfully or is cancelled before exiting.";
        #endregion

        #region installIIS & installIISndotnet
        /// <summary>
        /// Msg to pop up whenever the setup gets initialized.
        /// </summary>
        public readonly static string installIISndotnet = "Before proceeding with the setup, please make sure"
                                            + "\nthat IIS and .net framework 4.0 version are installed on"
                                            + "\nthis machine.";

        /// <summary>
        /// Shorter variant of installIISndotnet without the .NET Framework text; the embedded \n
        /// splits each into separate lines when shown.
        /// </summary>
        public readonly static string installIIS = "Before proceeding with the setup, please make sure"
                                            + "\nthat IIS is installed on this machine.";

        #endregion

        #region InstallationError
        /// <summary>
        /// Msg to indicate that the Setup is not correctly installed in the machine.
        /// </summary>
        public readonly static string installationError = "One or more requires components for product installation"
                                            + "\nare missing. Please contact ElreVan support.";

        #endregion

        #region InstallationPathErrorMsg
        /// <summary>
        /// Msg to indicate that the path provided by the user is invalid
        /// for product installation.
        /// </summary>
        public readonly static string installationPathErrorMsg = "The path specified for ElreVan Account Locout Tool"
                                                                + "\nis invalid or Insufficient disk space. Please provide another path.";
        #endregion

        #region InstallationRootPathMessage

        /// <summary>
        /// Near copy of installationPathErrorMsg but with no \n, so it shows as one line that the
        /// control wraps; the two are separate fields and editing one leaves the other unchanged.
        /// </summary>
        public readonly static string installationRootPath = "The path specified for ElreVan Account Lockout Tool " +
                                                                "is invalid or Insuffficient disk space.  Please provide the other path."; 
        #endregion

        #endregion

        #region Header and Text's

        #region License Header and Text

        /// <summary>
        /// The version number in this and the other texts is literal text and is not read from the
        /// assembly.
        /// </summary>
        public readonly static string license_Header
                                = "Welcome to Setup for ElreVan Account Lockout Tool V2.0";

        /// <summary>
        /// Joined with a space and no \n, so it wraps only at the width of whatever control shows
        /// it.
        /// </summary>
        public readonly static string license_Info = "Setup will complete the installation of ElreVan Account Lockout"
                                          + " Tool V2.0 on your computer. To Continue,click next to proceed with the Setup.";

        #endregion

        #region Installation Header And Text

        /// <summary>
        /// Despite the name, this text asks the user to accept the license agreement, while
        /// license_Header holds the welcome text; choose between them by content.
        /// </summary>
        public readonly static string installation_Header
                                      = "Please accept the license agreement to proceed with "
                                      + "the setup of ElreVan Account Lockout Tool V2.0";
        /// <summary>
        /// Each \n starts a new line and the escaped quotes put the product name inside double
        /// quotes in the message.
        /// </summary>
        public readonly static string installation_Info = "Please read the following End-User Software"
                                                + "\n" + "Service Level Agreement carefully and accept the terms of agreement"
                                                + "\n" + "to proceed with the installation of" + "\"" + "ElreVan Account Lockout Tool V2.0"
                                                + "\"" + ".\nIf you decline, you are not permitted to install the product.";
        #endregion

        #region GPO Settings

        /// <summary>
        /// gpoSettings_Header and GPOSettings_Header further down differ only by case, and C#
        /// treats them as two separate fields with different texts.
        /// </summary>
        public readonly static string gpoSettings_Header = "Specify the GPO settings to proceed with the setup of ElreVan"
                                                            + "\nAccount Lockout Tool V2.0";

        /// <summary>
        /// The outer parentheses only group the concatenation and do not change the value.
        /// </summary>
        public readonly static string gpoSettings_Info = ("Please specify the fields to be created in the 'Default Domain Policy'"
                                                          + "\nfor 'Account lockout duration and threshold'");

        #endregion

        #region installationPath Header and info pre-defined

        public readonly static string installationPath_Header
                                    = "Specify the path to proceed with the setup of ElreVan Account Lockout Tool V2.0";

        /// <summary>
        /// The \n splits this short prompt into two lines.
        /// </summary>
        public readonly static string installationPath_Info = "Please specify the path  where you want to install the folders"
                                                    +"\nfor the setup.";
        #endregion

        #region uninstallPath
        /// <summary>
        /// unInstallationPath_* and uninstallPath_* below are distinct fields with similar wording,
        /// so editing the confirmation text means checking which one a page reads.
        /// </summary>
        public readonly static string unInstallationPath_Header = "Confirm Uninstallation. Select finish to begin uninstalling"
                                                        +"\nElreVan Account Lockout Tool V2.0 from your computer.";

        public readonly static string unInstallationPath_Info = "Setup will begin the uninstallation of ElreVan Account Lockout Tool"
                                                            +" V2.0" + "\nfrom your computer. Click finish to proceed with the uninstallation.";

        #endregion

        #region addOrEditScope
        /// <summary>
        /// Header for the domain entry page; the \n moves its last word onto a second line.
        /// </summary>
        public readonly static string addOrEditScope_Header = "Enter the necessary fields to proceed with the setup of ElreVan Account Lockout"
                                                 + "\nTool V2.0.";
        public readonly static string addOrEditScope_Info = "Please Enter the domain details.";
        #endregion

        #region sqlConfiguration

        /// <summary>
        /// Single line with no \n, so any wrapping depends on the width of the label showing it.
        /// </summary>
        public readonly static string sqlConfiguration_Header = "Select Sql Server Name,Its authentication mode and "
                                                       +"Default Database Name.";

        /// <summary>
        /// Verbatim @ strings process no escape sequences, so a \n inside one would show as two
        /// characters; a line break there would have to be typed literally.
        /// </summary>
        public readonly static string sqlConfiguration_Info = @"Select sql server and its authentication mode that need to be installed"
                                                            + @" for the installation of ElreVan Account Lockout Tool V2.0";
        /// <summary>
        /// Despite its name, this text asks for an installation path and says it cannot be left
        /// blank.
        /// </summary>
        public readonly static string SQLconfiguration = "Please provide the installation path. " +
                                                             "You cannot leave this blank.";
        #endregion

        #region alreadyInstalled

        public readonly static string alreadyInstalled_Header
                        = "ElreVan Account Lockout Tool is already installed on this computer.";

        /// <summary>
        /// Almost the same text as updationPath_Info; they differ in the button named at the end,
        /// finish here and next there.
        /// </summary>
        public readonly static string alreadyInstalled_Info = "Setup has detected that ElreVan Account Lockout"
                                                    +" Tool V2.0 has"
                                                    +" already been installed on"+"\n" +"this computer."
                                                    +"If you want to act on this installation, select"
                                                    + "\n" + "the operation and click finish.";
        #endregion

        #region Progress

        /// <summary>
        /// The \n splits the header into two lines.
        /// </summary>
        public readonly static string progress_Header = "ElreVan Account Lockout Tool is being setup on"
                                                            + "\nyour computer.";

        /// <summary>
        /// Adjacent @ parts are joined exactly as written, so a space must sit inside a part for
        /// the words on either side to stay apart.
        /// </summary>
        public readonly static string progress_Info_pre = @"ElreVan Account Lockout Tool V2.0 is being setup on your computer." +
                                                      @"The process may take several minutes.In the meantime" +
                                                      @" you can read the following and learn more about the product.";

        /// <summary>
        /// ProgressEnableForInstallation writes its own success text into the label instead of
        /// reading this field, so changing this field leaves that label unchanged.
        /// </summary>
        public readonly static string progress_Info_After_Success = @"You have successfully setup the ElreVan Account Lockout Tool " +
                                                                    @"V2.0 to the specified paths." +
                                                                    @" Please click finish to view termination screen";


        /// <summary>
        /// Same wording as the text ProgressEnableForInstallationFailed writes, yet the two are
        /// separate copies and must be edited together to stay the same.
        /// </summary>
        public readonly static string progress_Info_After_Failure = @"Setup of ElreVan Account Lockout Tool is failed."
                                                            + @" You can retry.";
        
        #endregion

        #region unInstallProgress

        public readonly static string unInstallProgress_Header = "ElreVan Account Lockout Tool V2.0 is being uninstalled"
                                                                 + "\nfrom your computer.";

        public readonly static string unInstallProgress_Info_pre = @"ElreVan Account Lockout Tool V2.0 is being uninstalled from your computer." +
                                                      @"The process may take several minutes." +
                                                      @"In the meantime you can read the following and learn more " +
                                                      @"about ElreVan Account Lockout Tool.";

        /// <summary>
        /// Like the install texts, this is separate from the literal written by
        /// ProgressEnableForUnInstallation.
        /// </summary>
        public readonly static string unInstallProgress_Info_After_Success = @"You have successfully uninstalled the ElreVan Account Lockout"
                                                                + @" Tool V2.0 from the specified path." +
                                                                @" Please click finish to view termination screeen ";
         

        public readonly static string unInstallProgress_Info_After_Failure = @"ElreVan Account Lockout Tool V2.0 unistallation is failed."
                                                                            + @"You can retry.";

                          
        #endregion

        #region UpdationPath

        /// <summary>
        /// Header for the page offering operations on an existing install; the \n breaks the line
        /// before its last words.
        /// </summary>
        public readonly static string updationPath_Header = "You already have ElreVan Account Lockout Tool V2.0 installed on this computer.Which"
                                                            + "\noperation would you like to perform?";

        public readonly static string updationPath_Info = "Setup has detected that ElreVan Account Lockout" +
                                                                   " Tool V2.0 has" +
                                                                   " already been installed on this computer." +
                                                                   "If you want to act on this installation, select the operation" +
                                                                   " and click next.";
        #endregion

        #region uninstallpath
        /// <summary>
        /// Compare with unInstallationPath_Header above: both ask to confirm uninstalling but name
        /// the action differently.
        /// </summary>
        public readonly static string uninstallPath_Header = "Confirm Uninstallation. Select finish to remove "
                                                            + "\nElreVan Account Lockout Tool from your system.";

        public readonly static string uninstallPath_Info = "Setup will begin the uninstallation of ElreVan Account Lockout"
                                                            + " Tool" + "\n" + "from your computer. Click finish to remove the product.";

        #endregion

        #region iisConfiguartion

        /// <summary>
        /// Three \n breaks give four lines; the field names keep their spelling as written, so
        /// references must match it exactly.
        /// </summary>
        public readonly static string iisConfiguartion_Header = "Select the Virtual Directory under which you want to host the" +
                                                     "\nElreVan Account Lockout Tool application and configure the domain" +
                                                     "\nats here.Note : We recommed you to go with the suggested default" +
                                                     "\nconfiguration.";

        public readonly static string iisConfiguartion_Info = "Please select the Web site and the directory in list." +
                                                                   " Which default directory that user " +
                                                                   "want to create the Virtual directory.";
        
        #endregion

        #region virtualDirectory

        /// <summary>
        /// Two \n breaks give three lines.
        /// </summary>
        public readonly static string virtualDirectory_Header = "Please select the Virtual Directory under which" +
                                                     "\nyou want to host the ElreVan Account Lockout Tool application" +
                                                     "\nand configure the domains here";

        public readonly static string virtualDirectory_Info = "Please select the Virtual directory and domain name" +
                                                                   " to configure and click next.";

        #endregion

        #region webSite

        public readonly static string webSite_Header = "Select the Web site and the directory under " +
                                                                   "which you want to create the Virtual directory.";

        /// <summary>
        /// Carries almost the same sentence as webSite_Header, adding only the instruction to click
        /// next.
        /// </summary>
        public readonly static string webSite_Info = "Please select the Web site and the directory under which" +
                                                        " you want to create the Virtual directory and click next.";

        #endregion

        #region selectUser

        /// <summary>
        /// Header and info for the page that picks the account for the service; each is one line
        /// with no \n.
        /// </summary>
        public readonly static string SelectUser_Header = "Please select a Account lockout notifier service User.";
        
        public readonly static string SelectUser_Info = "Please select the user to run Authentication service.";

        #endregion

        #region scopes

        public readonly static string scopeAlreadyAdded = "Domain is already added.";

        /// <summary>
        /// Captions of the boxes that report a problem on the virtual directory or web site page.
        /// </summary>
        public readonly static string virtualDirectory = "Virtual Directory";
        public readonly static string webSite = "Web Site";
        
        #endregion

        #region Gpo

        /// <summary>
        /// The \n is followed by a space, so the second displayed line starts with a space.
        /// </summary>
        public readonly static string GPOSettings_Header = "Specify the GPO settings if the default domain policy"
                                                             + "\n is not created. Else leave it as default";
        
        /// <summary>
        /// Breaks before the quoted policy name and ends with a colon, so the fields the page shows
        /// follow the text.
        /// </summary>
        public readonly static string GPOSettings_Info = "Please specify the fields to be created in "
                                                            + "\n'Default Domain Policy' :";

        #endregion

        #endregion

        #region folder path's

        /// <summary>
        /// This fields will point to the directory where we have the IIS folder path.
        /// </summary>
        public readonly static string WebServiceFiles = "WebServiceFiles";

        /// <summary>
        /// This fields will point to the directory where we have the Windows service
        /// folder path.
        /// </summary>
        public readonly static string WindowsServiceFiles = "WindowsServiceFiles";


        /// <summary>
        /// Folder names, not paths; the Get...Path methods below combine each with the executing
        /// assembly's directory.
        /// </summary>
        public readonly static string ObjectPicker = "DirectoryObjectPicker";

        /// <summary>
        /// The escaped backslashes give the same text as the verbatim literal in
        /// GetSqlCompactEditionPath, including the trailing separator.
        /// </summary>
        public readonly static string SqlCompactEditionSP1 = "ALA SQAP 3.5\\Microsoft SQL Server Compact 3.5 SP1\\filesold\\";
        #endregion

        #endregion

        /// <summary>
        /// This method will return the Windows service files path where we will
        /// have the default path of the windows service path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetWindowsFileDirectoryPath()
        {
            // Recomputes the executing assembly's directory on each call instead of reading
            // ExecutingPath, with the same result; if the assembly runs from D:\Setup this returns
            // D:\Setup\WindowsServiceFiles. The string.Empty start value is replaced before it is
            // read.
            Tracer.LogEntrace();
            string result = string.Empty;           
            result = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), WindowsServiceFiles);
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This method will return the Web client files path where we will
        /// have the default path of the web folder path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetWebClientFilesDirectoryPath()
        {
            // Same steps as GetWindowsFileDirectoryPath with WebServiceFiles; D:\Setup gives
            // D:\Setup\WebServiceFiles.
            Tracer.LogEntrace();
            string result = string.Empty;            
            result = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), WebServiceFiles);
            Tracer.LogExit(result);
            return result;
        }

        //This method will return the ObjectPicker path next to the setup.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetObjectPickerPath()
        {
            // Path.Combine adds the separator between the directory and the ObjectPicker folder
            // name, so D:\Setup gives D:\Setup\DirectoryObjectPicker.
            Tracer.LogEntrace();
            string result = string.Empty;
            result = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ObjectPicker);
            Tracer.LogExit(result);
            return result;
        }  

        //This method will return the SQL Compact edition 3.5 SP1 path.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSqlCompactEditionPath()
        {
            Tracer.LogEntrace();
            string result = string.Empty;
            // Uses its own verbatim literal, equal in text to SqlCompactEditionSP1, so editing
            // that field does not change this path; the trailing backslash survives Path.Combine,
            // so the result ends in a separator ready for a file name.
            result = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"ALA SQAP 3.5\Microsoft SQL Server Compact 3.5 SP1\filesold\");
            Tracer.LogExit(result);
            return result;
        }
    }
}
