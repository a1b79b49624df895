/*
 * Facts about the machine the product is installed on: its name, the domain it is joined to, the
 * user running the code and its operating system, read from the registry key Windows keeps them in.
 */
using System;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using ElreVan.Utilities;
using Microsoft.Win32;

namespace GalneTro
{
    public static class EnvironmentInfo
    {
        private const string CurrentVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string ProductOptionsKey = @"SYSTEM\CurrentControlSet\Control\ProductOptions";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInstalledMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>DNS name of the domain this machine is joined to; throws when it is joined to none.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentDomainName()
        {
            return Domain.GetComputerDomain().Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMachineConnectedToDomain()
        {
            Tracer.LogEntrace();
            bool isJoined = false;
            try
            {
                isJoined = !string.IsNullOrEmpty(GetCurrentDomainName());
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(isJoined);
            return isJoined;
        }

        /// <summary>The running account as DOMAIN\user.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentlyLoggedInUser()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                return identity.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentUserWithoutDomain()
        {
            string user = GetCurrentlyLoggedInUser();
            return user.Substring(user.LastIndexOf('\\') + 1);
        }

        /// <summary>This machine as a host row: its DNS name, domain, role, system and ping status.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HostDetail GetInstalledMachineHostDetail()
        {
            Tracer.LogEntrace();
            HostDetail hostDetail = new HostDetail();
            hostDetail.hostName = Dns.GetHostEntry(GetInstalledMachineName()).HostName;
            hostDetail.domainName = GetCurrentDomainName();
            hostDetail.isDomainController = "LanmanNT".Equals(ReadLocalMachineValue(ProductOptionsKey, "ProductType"), StringComparison.OrdinalIgnoreCase);
            hostDetail.hostOSType = InstalledMachineOSType;
            hostDetail.pingStatus = IPUtilities.PingMachineStatus(hostDetail.hostName);
            Tracer.LogExit(hostDetail.hostName, hostDetail.domainName, hostDetail.hostOSType);
            return hostDetail;
        }

        /// <summary>This machine's Windows by its product name; NotFound when it names none the product knows.</summary>
        public static OSType InstalledMachineOSType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string productName = ReadLocalMachineValue(CurrentVersionKey, "ProductName");
                if (productName.Contains("2008 R2"))
                    return OSType.Windows2008_R2;
                if (productName.Contains("Windows 7"))
                    return OSType.Windows7;
                if (productName.Contains("2012"))
                    return OSType.Windows2012_R2;
                if (productName.Contains("Windows 8"))
                    return OSType.Windows8_10;
                if (productName.Contains("Windows") && ReadLocalMachineValue(CurrentVersionKey, "CurrentMajorVersionNumber") == "10")
                    return OSType.Windows10_0;
                return IPUtilities.GetOS(productName);
            }
        }

        /// <summary>A value under HKEY_LOCAL_MACHINE as text; empty when the key or value is missing.</summary>
        private static string ReadLocalMachineValue(string keyName, string valueName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
                    return key == null ? string.Empty : Convert.ToString(key.GetValue(valueName, string.Empty));
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                return string.Empty;
            }
        }
    }
}
