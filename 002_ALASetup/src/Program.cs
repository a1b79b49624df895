/*
 * Entry point that chooses what the setup does from its first argument or, when there are none,
 * from the mode SetUpModeUtil returns. A "tempSetupFile" argument copies the setup executable and
 * the files it needs into a backup folder, starts that copy with "/uninstall", and then exits. A
 * "/uninstall" argument opens the uninstall form for the existing installation, and any other
 * argument exits at once. With no arguments, install mode opens ALASetupForm, while reinstall,
 * upgrade and downgrade open InstallOrUnInstallForm pointed at the installed service's folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ElreVan.Utilities;
using System.Diagnostics;
using GalneTro;
using Constants = ElreVanConstants.Constants;
using System.Reflection;

namespace ALASetup
{
    internal static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Tracer.InitializeTracing("ALASetup");

            if(args.Length > 0)
                Tracer.Log("args[0] :" + args[0].ToString());

            InstallOrUnInstallForm frm = null;
            SetUpModeUtil setUpModeHelper = null;
            if (args.Length > 0)
            {
                // The match is on the prefix and ignores case, so any argument that begins with
                // this text qualifies, for example "TEMPSETUPFILE1".
                if (args[0].StartsWith("tempSetupFile", StringComparison.InvariantCultureIgnoreCase))
                {

                    //Copy all the required files into Program files to uninstall
                    string strSetupPath = Path.Combine(Environment.ExpandEnvironmentVariables(Constants.ALAProgramFilesLocation), Constants.BackUpSetupFilesFolderName);
                    // Creates the backup folder under the expanded program files location if it is
                    // missing. Each copy below overwrites an existing file, so repeating this step
                    // refreshes the whole set.
                    if (!Directory.Exists(strSetupPath))
                        Directory.CreateDirectory(strSetupPath);

                    string strCurrentLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    Tracer.Log(strCurrentLocation);

                    File.Copy(Path.Combine(strCurrentLocation, Constants.ALASetupExeName), Path.Combine(strSetupPath, Constants.ALASetupExeName), true);
                    File.Copy(Path.Combine(strCurrentLocation, "ALASetup.exe.Config"), Path.Combine(strSetupPath, "ALASetup.exe.Config"), true);
                    File.Copy(Path.Combine(strCurrentLocation, Constants.strUnZipExeName), Path.Combine(strSetupPath, Constants.strUnZipExeName), true);
                    File.Copy(Path.Combine(strCurrentLocation, Constants.strUnZipConfigName), Path.Combine(strSetupPath, Constants.strUnZipConfigName), true);
                    File.Copy(Path.Combine(strCurrentLocation, Constants.strICSharpCodeZIpName), Path.Combine(strSetupPath, Constants.strICSharpCodeZIpName), true);
                    File.Copy(Path.Combine(strCurrentLocation, Constants.GalneTroDLLName), Path.Combine(strSetupPath, Constants.GalneTroDLLName), true);
                    File.Copy(Path.Combine(strCurrentLocation, Constants.ElreVanAccountLockoutAnalyzerServiceDLLName), Path.Combine(strSetupPath, Constants.ElreVanAccountLockoutAnalyzerServiceDLLName), true);

                    Tracer.Log("copied to" + strSetupPath);

                    //Start the uninstallation file 
                    Tracer.Log("Starting ALASetup.exe Uninstall");
                    // The copy runs as a separate process and this one returns without waiting, so
                    // the uninstall runs from the backup folder rather than from the current one.
                    Process.Start(Path.Combine(strSetupPath, Constants.ALASetupExeName), "/uninstall");


                    return;
                }
                else if (args[0].StartsWith("/uninstall", StringComparison.InvariantCultureIgnoreCase))
                {
                    frm = new InstallOrUnInstallForm();
                    setUpModeHelper = new SetUpModeUtil();
                    // The uninstall form uses the folder of the already installed service
                    // executable as its installation path.
                    frm.InstallationPath = Path.GetDirectoryName(setUpModeHelper.GetAlreadyInstalledServiceExePath());
                    frm.Mode = SetUpMode.uninstall;
                    Application.Run(frm);
                    return;
                }
                else
                {
                    // Any unrecognized argument ends the program without taking any action.
                    return;
                }
            }

            setUpModeHelper = new SetUpModeUtil();

            // Without arguments, the mode comes only from SetUpModeUtil.
            SetUpMode setupMode = setUpModeHelper.GetSetUpMode();

            switch (setupMode)
            {
                case SetUpMode.install:
                    ALASetupForm fRmInstall = new ALASetupForm();
                    Application.Run(fRmInstall);
                    break;

                case SetUpMode.Reinstall:
                case SetUpMode.DownGrade:
                case SetUpMode.UpGrade:
                    frm = new InstallOrUnInstallForm();
                    frm.Mode = setupMode;
                    frm.InstallationPath = Path.GetDirectoryName(setUpModeHelper.GetAlreadyInstalledServiceExePath());
                    Application.Run(frm);
                    break;

                // A returned uninstall mode shows nothing; uninstall only runs through the
                // "/uninstall" argument.
                case SetUpMode.uninstall:
                    break;
            }
        }
    }
}
