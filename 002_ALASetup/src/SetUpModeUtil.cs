/*
 * Decides how setup should run by opening the service's registry key under HKLM and, if it exists,
 * loading the installed service executable named by its ImagePath value to compare assembly
 * versions. The constructor opens the key once into serviceReg, which both GetSetUpMode and
 * GetAlreadyInstalledServiceExePath read. A missing key means a fresh install. Equal versions mean
 * reinstall, a setup version listed in PreviousVersions means downgrade, and anything else is an
 * upgrade.
 */
using ElreVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace ALASetup
{
    public class SetUpModeUtil
    {
        /// <summary>
        /// The list is built on first read and cached in the static field, so all instances share
        /// it. Entries are matched as exact strings against Version.ToString output.
        /// </summary>
        public static List<string> PreviousVersions
        {
            get
            {
                if (previousVersions == null)
                {
                    previousVersions = new List<string>();
                    previousVersions.Add("1.0.6.9");
                }
                return SetUpModeUtil.previousVersions;
            }
        }

        private const string imagePath = "ImagePath";
        private const string servicekey = @"SYSTEM\CurrentControlSet\Services";
        private RegistryKey serviceReg;
        private static List<string> previousVersions;

        public SetUpModeUtil()
        {
            Tracer.LogEntrace();
            
            serviceReg = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerServiceName);

            Tracer.LogExit();
        }

        public SetUpMode GetSetUpMode()
        {
            Tracer.LogEntrace();
            SetUpMode setuptype = SetUpMode.install;

            //check registry value
            if (serviceReg == null)
                setuptype = SetUpMode.install;
            else
            {
                Version currentSetupVersion = Assembly.GetExecutingAssembly().GetName().Version;
                // check product version of installed service executable exe.
                Version installedProductVersion = Assembly.LoadFrom(GetAlreadyInstalledServiceExePath()).GetName().Version;


                if (currentSetupVersion.ToString().Equals(installedProductVersion.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    setuptype = SetUpMode.Reinstall;
                else if (PreviousVersions.Contains(currentSetupVersion.ToString()))
                    setuptype = SetUpMode.DownGrade;
                else
                {
                        setuptype = SetUpMode.UpGrade;
                }
                    
            }
            Tracer.LogExit(setuptype);
            return setuptype;
        }

        public string GetAlreadyInstalledServiceExePath()
        {
            Tracer.LogEntrace();
            string path = string.Empty;
            // GetSetUpMode only calls this when serviceReg is non-null. An ImagePath in quotes
            // (a path with spaces, maybe followed by arguments) gives the path between them.
            path = serviceReg.GetValue("ImagePath").ToString();
            if (path.StartsWith("\""))
                path = path.Substring(1, path.IndexOf('"', 1) - 1);
            Tracer.LogExit(path);
            return path;
        }


    }
}
