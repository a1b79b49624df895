/*
 * Finds a user's disconnected Remote Desktop session on a given host through the Terminal Services
 * functions in wtsapi32.dll, optionally under impersonated admin credentials. The search opens a
 * server handle, enumerates sessions as a packed native array of WTS_SESSION_INFO records, queries
 * the user name of each disconnected one, then frees the array and closes the handle. The answer
 * is a string: empty when nothing matched, otherwise "0," followed by either the session id or an
 * error message.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using ElreVan.Utilities;
using System.Runtime.CompilerServices;


namespace GalneTro
{
    public class RemoteSessionInformation
    {
        /* An enumerated type that contains current connection state
        * of the terminal service session.
        */
        enum WTS_CONNECTSTATE_CLASS
        {
            /// <summary>
            /// Members take the values 0 to 9 in this order to match the native state numbers; only
            /// WTSDisconnected is tested here.
            /// </summary>
            WTSActive,                  // User logged on to WinStation
            WTSConnected,               // WinStation connected to client
            WTSConnectQuery,            // In the process of connecting to client
            WTSShadow,                  // Shadowing another WinStation
            WTSDisconnected,            // WinStation logged on without client
            WTSIdle,                    // Waiting for client to connect
            WTSListen,                  // WinStation is listening for connection
            WTSReset,                   // WinStation is being reset
            WTSDown,                    // WinStation is down due to error
            WTSInit,                    // WinStation in initialization
        }

        /**
         * A structure that contains information about a specified session.
         */
        struct WTS_SESSION_INFO
        {
            /// <summary>
            /// These fields must keep this order and these types, because PtrToStructure reads each
            /// native record field by field and Marshal.SizeOf of this struct is the step between
            /// records.
            /// </summary>
            public Int32 SessionID;
            [MarshalAs(UnmanagedType.LPStr)]
            public String pWinStationName;
            public WTS_CONNECTSTATE_CLASS State;
        }

        /**
         * An enumerated type that contains information about the information to retrieve from a session in the WTSQuerySessionInformation function.
         */
        enum WTS_INFO_CLASS
        {
            /// <summary>
            /// Declaration order gives each member its numeric value from zero, which the native
            /// query reads, so members must not be reordered; only WTSUserName is used here.
            /// </summary>
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType,
        }

        /* Import the WTSOpenServer function from wtsapi32.dll
        */
        [DllImport("wtsapi32.dll")]
        static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPStr)] String pServerName);


        /* Import the WTSCloseServer function from wtsapi32.dll
        */
        [DllImport("wtsapi32.dll")]
        static extern void WTSCloseServer(IntPtr hServer);


        /* Import the WTSEnumerateSessions function from wtsapi32.dll
        */
        [DllImport("wtsapi32.dll")]
        static extern int WTSEnumerateSessions(IntPtr hServer, [MarshalAs(UnmanagedType.U4)] Int32 Reserved, [MarshalAs(UnmanagedType.U4)] Int32 Version, ref IntPtr ppSessionInfo, [MarshalAs(UnmanagedType.U4)] ref Int32 pCount);
        /* Import the WTSFreeMemory function from wtsapi32.dll
        */
        [DllImport("wtsapi32.dll")]
        static extern void WTSFreeMemory(IntPtr pMemory);

        /* Import the WTSQuerySessionInformation function from wtsapi32.dll
      	*/
        [DllImport("Wtsapi32.dll")]
        private static extern bool WTSQuerySessionInformation(System.IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass,out System.IntPtr ppBuffer, out uint pBytesReturned);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static IntPtr OpenServer(string Name)
        {
            return WTSOpenServer(Name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CloseServer(IntPtr ServerHandle)
        {
            WTSCloseServer(ServerHandle);
        }

        /// <summary>
        /// Walks every session on the host and keeps the last disconnected one whose user name
        /// matches ignoring case, returning "0,3" for session 3. An empty result means no match or
        /// an enumeration that returned 0. The session array is freed only after a successful
        /// enumeration, and the finally block closes the server handle in every case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDisconnectedSessionForThisUserInThisMachine(string targetHostName, string userName)
        {
            ElreVan.Utilities.Tracer.LogEntrace(targetHostName, userName);
            string sessionId = string.Empty;
            IntPtr serverHandle = IntPtr.Zero;
            serverHandle = OpenServer(targetHostName);
            try
            {
                IntPtr sessionInfoPtr = IntPtr.Zero;
                IntPtr userPtr = IntPtr.Zero;
                Int32 sessionCount = 0;
                // Reserved must be 0 and Version 1; on success sessionInfoPtr points at
                // sessionCount consecutive records allocated by the native side.
                Int32 retval = WTSEnumerateSessions(serverHandle, 0, 1, ref sessionInfoPtr, ref sessionCount);
                Int32 dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                // Records are read by advancing a 64-bit address by the struct size: 24 bytes in a
                // 64-bit process (4 for the id, 4 of padding, 8 for the name pointer, 4 for the
                // state, 4 of trailing padding) and 12 bytes in a 32-bit one.
                long current = sessionInfoPtr.ToInt64();
                uint bytesReturned = 0;
                if (retval != 0)
                {
                    for (Int32 i = 0; i < sessionCount; i++)
                    {
                        WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure(new IntPtr(current), typeof(WTS_SESSION_INFO));
                        current += dataSize;
                        if (si.State == WTS_CONNECTSTATE_CLASS.WTSDisconnected)
                        {
                            if (WTSQuerySessionInformation(serverHandle, si.SessionID, WTS_INFO_CLASS.WTSUserName, out userPtr, out bytesReturned))
                            {
                                string user = Marshal.PtrToStringAnsi(userPtr);
                                WTSFreeMemory(userPtr);
                                if(string.Equals(user, userName, StringComparison.InvariantCultureIgnoreCase))
                                    sessionId = string.Format(@"0,{0}", si.SessionID.ToString());
                            }
                        }
                    }
                    WTSFreeMemory(sessionInfoPtr);
                }
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
                // The error result keeps the same "0," prefix as a found session, followed by
                // fixed text and the exception message with no separator; the error is also
                // written to the error log.
                sessionId = "0,The Agent is running as LocalSystem. So, unable to connect." + exc.Message;
                ErrorLog.UpdateErrorDetails("RemoteSessionInformation.GetDisconnectedSessionForThisUserInThisMachine", exc);
            }
            finally
            {
                CloseServer(serverHandle);
            }
            Tracer.LogExit(sessionId);
            return sessionId;
        }

        /// <summary>
        /// Impersonates the scope's user in the scope's domain and runs the session search under
        /// that identity; the finally block always undoes impersonation, even when it never
        /// succeeded. If impersonation returns false the search is skipped and an empty string
        /// comes back. A null Password is traced and then tried as an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDisconnectedSessionForThisUser(string targetHostName, ScopeDetails scopeDetails, string userName)
        {
            ElreVan.Utilities.Tracer.LogEntrace(targetHostName, userName);
            string sessionId = string.Empty;
            bool impersonated = false;
            try
            {
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = ElreVan.ElreVanSystem.Security.SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Administrator password is null!");

                impersonated = AdvApi32.ImpersonateValidUser(scopeDetails.UserName, scopeDetails.DomainName, password);
                Tracer.Log("Impersonation {0}", impersonated);
                if (impersonated)
                    sessionId = GetDisconnectedSessionForThisUserInThisMachine(targetHostName, userName);

            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);

                Tracer.Log("Impersonation {0}", impersonated);
                ErrorLog.UpdateErrorDetails("RemoteSessionInformation.GetDisconnectedSessionForThisUser", exc);
            }
            finally
            {
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(sessionId);
            return sessionId;
        }
    }
}
