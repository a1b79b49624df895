using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ElreVan.ElreVanSystem.Configuration.Install
{
    /// <summary>Installs, removes and describes Windows services through the service control manager.</summary>
    public static class WindowsServiceHelper
    {
        public class ServiceInfo
        {
            public string startName;
        }

        private const uint SC_MANAGER_ALL_ACCESS = 0xF003F;
        private const uint SC_MANAGER_CONNECT = 0x0001;
        private const uint SERVICE_ALL_ACCESS = 0xF01FF;
        private const uint SERVICE_QUERY_CONFIG = 0x0001;
        private const uint SERVICE_WIN32_OWN_PROCESS = 0x10;
        private const uint SERVICE_AUTO_START = 0x2;
        private const uint SERVICE_ERROR_NORMAL = 0x1;
        private const uint SERVICE_CONFIG_DESCRIPTION = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class QUERY_SERVICE_CONFIG
        {
            public uint dwServiceType;
            public uint dwStartType;
            public uint dwErrorControl;
            public string lpBinaryPathName;
            public string lpLoadOrderGroup;
            public uint dwTagId;
            public string lpDependencies;
            public string lpServiceStartName;
            public string lpDisplayName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SERVICE_DESCRIPTION
        {
            public string lpDescription;
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint access);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenService(IntPtr scManager, string serviceName, uint access);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateService(IntPtr scManager, string serviceName, string displayName, uint access, uint serviceType,
            uint startType, uint errorControl, string binaryPath, string loadOrderGroup, IntPtr tagId, string dependencies, string userName, string password);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DeleteService(IntPtr service);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool ChangeServiceConfig2(IntPtr service, uint infoLevel, ref SERVICE_DESCRIPTION info);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool QueryServiceConfig(IntPtr service, IntPtr buffer, int bufferSize, out int bytesNeeded);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CloseServiceHandle(IntPtr handle);

        /// <summary>The image path is stored as given, unquoted: the setup reads it back into Assembly.LoadFrom.</summary>
        public static bool InstallService(string executablePath, string serviceName, string description, string userName, string password, string displayName)
        {
            IntPtr manager = OpenManager(null, SC_MANAGER_ALL_ACCESS);
            try
            {
                IntPtr service = CreateService(manager, serviceName, displayName, SERVICE_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS, SERVICE_AUTO_START,
                    SERVICE_ERROR_NORMAL, executablePath, null, IntPtr.Zero, null, userName, password);
                if (service == IntPtr.Zero)
                    return false;
                var info = new SERVICE_DESCRIPTION { lpDescription = description };
                ChangeServiceConfig2(service, SERVICE_CONFIG_DESCRIPTION, ref info);
                CloseServiceHandle(service);
                return true;
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        public static bool UnInstallService(string serviceName)
        {
            IntPtr manager = OpenManager(null, SC_MANAGER_ALL_ACCESS);
            try
            {
                IntPtr service = OpenService(manager, serviceName, SERVICE_ALL_ACCESS);
                if (service == IntPtr.Zero)
                    return false;
                bool deleted = DeleteService(service);
                CloseServiceHandle(service);
                return deleted;
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        public static ServiceInfo GetServiceInfo(string machineName, string serviceName)
        {
            IntPtr manager = OpenManager(machineName, SC_MANAGER_CONNECT);
            IntPtr service = IntPtr.Zero, buffer = IntPtr.Zero;
            try
            {
                service = OpenService(manager, serviceName, SERVICE_QUERY_CONFIG);
                if (service == IntPtr.Zero)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                int needed;
                QueryServiceConfig(service, IntPtr.Zero, 0, out needed);
                buffer = Marshal.AllocHGlobal(needed);
                if (!QueryServiceConfig(service, buffer, needed, out needed))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                var config = new QUERY_SERVICE_CONFIG();
                Marshal.PtrToStructure(buffer, config);
                return new ServiceInfo { startName = config.lpServiceStartName };
            }
            finally
            {
                if (buffer != IntPtr.Zero) Marshal.FreeHGlobal(buffer);
                if (service != IntPtr.Zero) CloseServiceHandle(service);
                CloseServiceHandle(manager);
            }
        }

        private static IntPtr OpenManager(string machineName, uint access)
        {
            IntPtr manager = OpenSCManager(machineName, null, access);
            if (manager == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return manager;
        }
    }
}
