using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace ElreVan.Utilities
{
    /// <summary>
    /// Runs the calling thread as another Windows account (LogonUser and impersonation), so that
    /// remote event log, service and registry calls use the scope's administrator.
    /// </summary>
    public static class AdvApi32
    {
        private const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [ThreadStatic]
        private static WindowsImpersonationContext impersonationContext;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public static bool ImpersonateValidUser(string userName, string domain, string password)
        {
            UndoImpersonation();
            IntPtr token;
            if (!LogonUser(userName, domain, password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_DEFAULT, out token))
            {
                Tracer.Log("LogonUser failed, lastWin32Error: {0}", Marshal.GetLastWin32Error());
                return false;
            }
            try
            {
                impersonationContext = WindowsIdentity.Impersonate(token);
                return impersonationContext != null;
            }
            finally
            {
                CloseHandle(token);
            }
        }

        /// <summary>Returns the thread to its own account; does nothing when it is not impersonating.</summary>
        public static void UndoImpersonation()
        {
            if (impersonationContext == null)
                return;
            try
            {
                impersonationContext.Undo();
            }
            finally
            {
                impersonationContext = null;
            }
        }
    }
}
