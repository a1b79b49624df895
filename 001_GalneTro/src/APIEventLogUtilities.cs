/*
 * Reads the Security event log of local or remote machines through the classic advapi32 event log
 * functions and turns matching raw records into EventLogWrapper objects. Each public entry point
 * first impersonates the scope's credentials. It then calls a private reader and undoes the
 * impersonation in a finally block. The private readers open a handle, fill an unmanaged buffer
 * with whole records, walk the EVENTLOGRECORD headers, and filter by event ID, entry type and
 * sometimes user name. The locked-user update chains three reads into the database under one
 * shared writer lock: DC failure events, the DC lockout event, and the source machine's client
 * events. A time lookup binary-searches record numbers before doing a bounded forward read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices;
using ElreVan.Utilities;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Threading;
using ElreVan.ElreVanSystem.Security;
using System.Linq;
using System.Security.Principal;

namespace GalneTro
{
    /// <summary>
    /// All members are static; the only shared state is the static event ID lists, the buffer size
    /// and the reader/writer lock declared at the end of the class.
    /// </summary>
    public class APIEventLogUtilities
    {

        #region Variables

        /// <summary>
        /// Passed as the source name to OpenEventLog, so every handle opened here is to the
        /// Security log of the named host.
        /// </summary>
        private const string providerName = "Security";
        /// <summary>
        /// Returned by ReadEventLog when the buffer cannot hold the next record; the readers below
        /// react by growing the buffer to pnMinNumberOfBytesNeeded and retrying once.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        /// <summary>
        /// Returned when a read has moved past the last record; the read loops treat it as the
        /// normal end of the log.
        /// </summary>
        private const int ERROR_HANDLE_EOF = 38;
        /// <summary>
        /// GetDcsQueryStatus treats this code like 0, so a host reporting it after OpenEventLog
        /// still counts as connected.
        /// </summary>
        private const int OverlappedIoOperationIsInProgress = 997;
        private const int ERROR_ENVVAR_NOT_FOUND = 203;

        #endregion

        #region API calls related to Event logs

        /// <summary>
        /// Both strings are marshalled as ANSI. SetLastError lets callers read the failure code
        /// through Marshal.GetLastWin32Error, and a zero handle means the open failed.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern IntPtr OpenEventLog([MarshalAs(UnmanagedType.LPStr)] string lpUNCServerName, [MarshalAs(UnmanagedType.LPStr)] string lpSourceName);

        /// <summary>
        /// Called on every handle this class opens; the U1 return marshalling matches a one-byte
        /// BOOL result.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool CloseEventLog(IntPtr hEventLog);

        /// <summary>
        /// Fills lpBuffer with as many whole records as fit and reports the bytes used. If even one
        /// record does not fit, it returns false and puts the needed size in
        /// pnMinNumberOfBytesNeeded. dwRecordOffset matters only for seek reads.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool ReadEventLog(IntPtr hEventLog, EVT_READ_FLAGS dwReadFlags, uint dwRecordOffset, IntPtr lpBuffer, uint nNumberOfBytesToRead, out uint pnBytesRead, out uint pnMinNumberOfBytesNeeded);

        /// <summary>
        /// Mirrors the fixed header at the start of every raw record. Field order and Pack = 1 must
        /// match the native layout, because PtrToStructure reads it straight out of the read
        /// buffer. The strings, SID and data follow the header inside the same record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        internal struct EVENTLOGRECORD
        {
            /// <summary>
            /// Total size of the record including its variable part; the readers add it to the
            /// current pointer to reach the next record and use it as the byte count when copying a
            /// record out.
            /// </summary>
            internal uint Length;
            internal uint Reserved;
            /// <summary>
            /// ReadEvents and ReadThisParticularEvent store this value back into dwRecordNumber
            /// after walking a record.
            /// </summary>
            internal uint RecordNumber;
            internal uint TimeGenerated;
            internal uint TimeWritten;
            /// <summary>
            /// Compared as a full uint against the static ID lists, so an ID only matches when the
            /// whole stored value equals a list entry.
            /// </summary>
            internal uint EventID;
            /// <summary>
            /// Cast to EventLogEntryType and compared with FailureAudit or SuccessAudit to filter
            /// records before they are parsed.
            /// </summary>
            internal ushort EventType;
            internal ushort NumStrings;
            internal ushort EventCategory;
            internal ushort ReservedFlags;
            internal uint ClosingRecordNumber;
            internal uint StringOffset;
            internal uint UserSidLength;
            internal uint UserSidOffset;
            internal uint DataLength;
            internal uint DataOffset;
        }

        /// <summary>
        /// One of SEQUENTIAL or SEEK is ORed with one of FORWARDS or BACKWARDS at each ReadEventLog
        /// call; sequential reads continue from the handle's position, seek reads start at the
        /// given record number.
        /// </summary>
        public enum EVT_READ_FLAGS : uint 
        {
            EVENTLOG_SEEK_READ = 0x2, 
            EVENTLOG_SEQUENTIAL_READ = 0x1, 
            EVENTLOG_FORWARDS_READ = 0x4,
            EVENTLOG_BACKWARDS_READ = 0x8
        }

        /// <summary>
        /// Used only by GetLastRecordNumber, together with GetNumberOfEventLogRecords, to find the
        /// range of record numbers currently in a log.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetOldestEventLogRecord(IntPtr hEventLog, out uint OldestRecordId);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetNumberOfEventLogRecords(IntPtr hEventLog, out uint numberOfRecords);

        #endregion

        #region Methods

        /// <summary>
        /// Gets the Client events for this machine.
        /// Usually the machine which we are checking for the lockout sources.
        /// Only Specific Client Event IDs are collected.
        /// This Is the real Window's Event Log API used.
        /// </summary>
        /// <param name="scopeDetails"></param>
        /// <param name="lockoutUserDetail"></param>
        /// <param name="targetHostName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<EventLogWrapper> GetClientEventsWrapperForThisMachine(ScopeDetails scopeDetails,
            LockoutUserDetail lockoutUserDetail, string targetHostName)
        {
            // The lockout threshold is read before the try block, so a failure reading it is not
            // caught or logged by this method.
            Tracer.LogEntrace(new object[] { scopeDetails.DomainName, lockoutUserDetail.samAccountName, targetHostName });
            List<EventLogWrapper> rslt = new List<EventLogWrapper>();
            string domainname = lockoutUserDetail.domainName;
            string samAccountName = lockoutUserDetail.samAccountName;
            int lockoutThreshold = lockoutUserDetail.lockoutThreshold.Value;
            int minThreshold = 10;
            // Takes the larger of the threshold and 10, e.g. threshold 3 gives 10 and threshold 25
            // gives 25; client lists are later capped at twice this value.
            int neededEventsToTake = (lockoutThreshold > minThreshold ? lockoutThreshold : minThreshold);

            bool status = false;
            try
            {

                // Impersonation regarding chekc :WIndowsIdentity.GetCurrent()
                string resolvedpermissionUser = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                // When no password is set the empty string is passed to impersonation, and the
                // attempt is made anyway.
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                // All event log access below runs under this impersonated identity; if it fails,
                // nothing is read and an empty list is returned.
                status = AdvApi32.ImpersonateValidUser(resolvedpermissionUser, scopeDetails.DomainName, password);
                Tracer.Log("GetClientEventsForThisMachine::After Impersonation...", new object[] { status });
                if (status)
                {
                    List<uint> clientEvents = lstClientEventIDs;
                    // Reads up to 2000 records newest first; a sequential read ignores the record
                    // number 0 passed with it.
                    uint eventsCountToCheck = 2000;
                    uint dwRecordNumber = 0;
                    EVT_READ_FLAGS flag1 = EVT_READ_FLAGS.EVENTLOG_SEQUENTIAL_READ;
                    EVT_READ_FLAGS flag2 = EVT_READ_FLAGS.EVENTLOG_BACKWARDS_READ;
                    // Only FailureAudit records whose ID is in the client list and whose message
                    // names samAccountName are returned.
                    rslt = APIEventLogUtilities.GetEventsForThisUserUsingAPI(targetHostName, samAccountName, eventsCountToCheck,
                        clientEvents, flag1, flag2, EventLogEntryType.FailureAudit, dwRecordNumber);

                    Tracer.Log("APIEventLogUtilities.GetClientEvents...", new object[] { rslt.Count });
                    // Sorting newest first makes the GetRange below keep the most recent events.
                    rslt.Sort((x, y) => DateTime.Compare(y.TimeGenerated, x.TimeGenerated));
                    // Caps the list at twice neededEventsToTake, e.g. threshold 3 gives needed 10
                    // and at most 20 events kept.
                    if ((2 * neededEventsToTake) < rslt.Count)
                        rslt = rslt.GetRange(0, (2 * neededEventsToTake));
                    Tracer.Log("APIEventLogUtilities.GetClientEvents..after.", new object[] { rslt.Count });
                    // Takes the host name by ref and runs before the reason loop.
                    HostUtilities.GetHostOsType(scopeDetails, ref targetHostName);
                    string reason = string.Empty;
                    foreach (EventLogWrapper eventWrapper in rslt)
                    {
                        // The reason is worked out per event from the domain and the event, then
                        // written back into the same wrapper objects that are returned.
                        AnalyzerUtilities.GetReasonFromSourceEventLogWrapper(domainname, eventWrapper,
                            out reason);
                        eventWrapper.Reason = reason;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and recorded rather than thrown, and the caller gets whatever
                // rslt held when the exception occurred.
                Tracer.LogException(e);
                ErrorLog.UpdateErrorDetails("Error in GetClientEventsWrapperForThisMachine", e);
                Tracer.Log("UpdateInformationForLockedUser::Inside catch Seond", new object[] { status });
            }
            finally
            {
                // Runs even when impersonation failed or threw, so every exit path goes through
                // UndoImpersonation.
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { rslt.Count });
            return rslt;
        }

        /// <summary>
        /// This is the main method that gets run under new thread to updated all the information that needs to be collected
        /// regarding lockout event for locked account alone.
        /// 1. Gets the DC lockout events of last 60 sec using the get events from last 60 second.
        /// 2. store the data in DB.
        /// 3. calls UpdatePossibleLockoutSources passing the these event logs.
        /// </summary>
        /// <param name="args"></param>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateInformationForLockedUser(object args)
        {
            Tracer.LogEntrace(new object[] { });
            // Thread entry point: it waits two seconds before reading any logs.
            Thread.Sleep(2000);
            Thread ct = Thread.CurrentThread;
            // The priority change stays on this thread for the rest of its run.
            ct.Priority = ThreadPriority.Highest;
            // The argument must be a LockedAccountInformationArgs; the cast happens outside the
            // try block, so any other type makes the exception leave the thread unhandled here.
            LockedAccountInformationArgs updateDBLoggerArg = (LockedAccountInformationArgs)args;
            LockoutUserDetail lockoutUserDetail = updateDBLoggerArg.lockoutUserDetail;
            long lockedAccountId = updateDBLoggerArg.insertedRowID;
            ScopeDetails scopeDetails = updateDBLoggerArg.scopeDetails;
            string domainName = lockoutUserDetail.domainName;
            string dcName = lockoutUserDetail.dcName;
            string userName = lockoutUserDetail.samAccountName;
            int lockoutThreshold = lockoutUserDetail.lockoutThreshold.Value;
            int minThreshold = 10;
            // Same rule as the client method: at least 10, or the lockout threshold when that is
            // larger.
            int neededEventsToTake = (lockoutThreshold > minThreshold ? lockoutThreshold : minThreshold);

            bool status = false;
            try
            {
                // Impersonation regarding chekc :WIndowsIdentity.GetCurrent()
                string resolvedpermissionUser = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                string password = string.Empty;

                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                // The private overload below reads DC and client logs on remote hosts, so it must
                // run under this impersonated identity.
                status = AdvApi32.ImpersonateValidUser(resolvedpermissionUser, scopeDetails.DomainName, password);

                Tracer.Log("UpdateInformationForLockedUser::After Impersonation...", new object[] { status });
                if (status)
                {
                    // The static lock with an infinite timeout means only one locked-account
                    // update runs at a time across all threads, and others wait without limit.
                    rwlUpdateLockedAccounts.AcquireWriterLock(-1);
                    try
                    {
                        Tracer.Log("UpdateInformationForLockedUser::INside MUTEX...", new object[] { });
                        // Resolves to the private overload with string arguments, which does the
                        // reads and database writes.
                        UpdateInformationForLockedUser(domainName, dcName, userName, lockedAccountId, scopeDetails, neededEventsToTake);
                        Tracer.Log("UpdateInformationForLockedUser::Outsode Mute...", new object[] { });
                    }
                    finally
                    {
                        // Released in an inner finally so a failing update never leaves other
                        // threads blocked on the writer lock.
                        rwlUpdateLockedAccounts.ReleaseWriterLock();
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
                Tracer.Log("UpdateInformationForLockedUser::Inside catch Seond", new object[] { status });
                ErrorLog.UpdateErrorDetails("Error in UpdateInformationForLockedUser", e);
            }
            finally
            {
                // Undoes impersonation on every path, including when it was never established.
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { });
        }


        /// <summary>
        /// Updates the most recent  DCevents from the second last stored value for this DC.
        /// where as incase these lockout events are from logs written in 2000s (backdateing etc).
        /// </summary>
        /// <param name="scopeDetails"></param>
        /// <param name="hostName"></param>
        /// <param name="dcsLasrRecoredID"></param>
        /// <param name="lastRecordIdToUpdate"></param>
        /// Better option will be to get the last time the logs are update for this DC.
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateMostRecentDCEvents(ScopeDetails scopeDetails, string hostName,
            uint dcsLasrRecoredID, ref uint lastRecordIdToUpdate)
        {
            // Wraps the private overload with impersonation; the ref record number is set by that
            // overload, and keeps the caller's value if impersonation fails or throws first.
            Tracer.LogEntrace(new object[] { scopeDetails.DomainName, hostName, dcsLasrRecoredID });
            bool status = false;
            try
            {
                //Impersonation regarding chekc :WIndowsIdentity.GetCurrent()
                string resolvedpermissionUser = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                status = AdvApi32.ImpersonateValidUser(resolvedpermissionUser, scopeDetails.DomainName, password);

                Tracer.Log("UpdateMostRecentDCEvents::After Impersonation...", new object[] { status });
                // The private overload resets lastRecordIdToUpdate to dcsLasrRecoredID before any
                // read and sets it to the log's highest record number only after a full read.
                if (status)
                    UpdateMostRecentDCEvents(scopeDetails.DomainName, hostName, dcsLasrRecoredID, ref lastRecordIdToUpdate);
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
                Tracer.Log("UpdateMostRecentDCEvents::Insode catch Second...", new object[] { status });
                ErrorLog.UpdateErrorDetails("Error in UpdateMostRecentDCEvents", e);
            }
            finally
            {
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { });
        }


        /// <summary>
        /// Gets the Recent Client Local events from the Client machine.
        /// and checks whether this particluar event happened at the -10 threshold that was given
        /// who is source of lockout.
        /// </summary>
        /// <param name="scopeDetails"></param>
        /// <param name="targetUserName"></param>
        /// <param name="targetHostName"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<EventLogWrapper> GetClientEventLogWrappersForThisUser(ScopeDetails scopeDetails,
            string targetUserName, string targetHostName, DateTime from, DateTime to, DateTime timeGenerated)
        {
            Tracer.LogEntrace(new object[] { scopeDetails.DomainName, targetUserName, targetHostName, from, to, timeGenerated });
            List<EventLogWrapper> lstLogs = new List<EventLogWrapper>();
            bool status = false;
            try
            {
                // Impersonation regarding chekc :WIndowsIdentity.GetCurrent()
                string resolvedpermissionUser = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                status = AdvApi32.ImpersonateValidUser(resolvedpermissionUser, scopeDetails.DomainName, password);
                Tracer.Log("GetClientEventLogWrappersForThisUser::After Impersonation...", new object[] { status });
                if (status)
                {
                    // Client failure IDs with FailureAudit; the time window and timeGenerated
                    // drive the record-number search in
                    // GetRequestedEventsForThisUserInThisMachine.
                    var clientEventIDs = lstClientEventIDs;
                    lstLogs = GetRequestedEventsForThisUserInThisMachine(targetUserName, targetHostName, clientEventIDs,
                        EventLogEntryType.FailureAudit, from, to, timeGenerated);
                }
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
                Tracer.Log("GetClientEventLogWrappersForThisUser::Inside catch Second..", new object[] { status });
                // Errors are logged and an empty or partial list is returned instead of an
                // exception.
                ErrorLog.UpdateErrorDetails("Error in GetDCLockoutEvent", e);
            }
            finally
            {
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { lstLogs.Count });
            return lstLogs;
        }


        /// <summary>
        /// For a given lockouttime,targetHostname(its actually DC where lockout event is taken from) first event that match this 
        /// lockouttime is returned.
        /// </summary>
        /// <param name="scopeDetails"></param>
        /// <param name="targetUserName"></param>
        /// <param name="targetHostName"></param>
        /// <param name="lockouttime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventLogWrapper GetLockoutEventLogWrapper(ScopeDetails scopeDetails,
            string targetUserName, string targetHostName, DateTime lockouttime)
        {
            Tracer.LogEntrace(new object[] { scopeDetails.DomainName, targetUserName, targetHostName, lockouttime });

            EventLogWrapper retLogWrapper = null;
            bool status = false;
            try
            {
                // Impersonation regarding chekc :WIndowsIdentity.GetCurrent()
                string resolvedpermissionUser = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                string password = string.Empty;

                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                status = AdvApi32.ImpersonateValidUser(resolvedpermissionUser, scopeDetails.DomainName, password);

                Tracer.Log("GetLockoutEventLogWrapper::After Impersonation...", new object[] { status });
                if (status)
                {
                    List<uint> evIDs = lstDCLockoutEventIDs;
                    // Window of ten seconds on each side, e.g. lockouttime 12:00:00 gives 11:59:50
                    // to 12:00:10.
                    DateTime from = lockouttime.AddSeconds(-10);
                    DateTime to = lockouttime.AddSeconds(10);
                    // Lockout records are looked up as SuccessAudit entries in the DC's log.
                    List<EventLogWrapper> lstLogs = GetRequestedEventsForThisUserInThisMachine(targetUserName, targetHostName, evIDs,
                        EventLogEntryType.SuccessAudit, from, to, lockouttime);
                    if (0 < lstLogs.Count)
                    {
                        // Returns the newest lockout in the window; when several share that time,
                        // the first in list order wins.
                        DateTime lockouttimeMax = lstLogs.Max(lst => lst.TimeGenerated);
                        retLogWrapper = lstLogs.Where(lst => lst.TimeGenerated == lockouttimeMax).FirstOrDefault();
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
                Tracer.Log("GetLockoutEventLogWrapper::Inside catch Second...", new object[] { status });
                ErrorLog.UpdateErrorDetails("Error in GetDCLockoutEvent", e);
            }
            finally
            {
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { });
            return retLogWrapper;
        }


        /// <summary>
        /// Tries to check whether we have API read permission for this machine using API call.
        /// Credentails are available once we select any package.
        /// This we can use it to open any machines event log.
        /// 
        /// In case if I don't have access to read from this machine using the business credentilas, 
        /// then provide Administrator credential.
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="machineName"></param>
        /// <param name="scopeDetails"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CheckAPIEventLogReadPermission(string domainName, string machineName,
            ScopeDetails scopeDetails)
        {
            Tracer.LogEntrace(new object[] { });
            string rslt = string.Empty;
            IntPtr hEvenLog = IntPtr.Zero;
            int lastWin32Error = 0;
            bool status = false;
            try
            {
                // Impersonation regarding chekc :WIndowsIdentity.GetCurrent()
                string resolvedpermissionUser = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                // Unlike the other entry points, this uses the domainName argument rather than
                // scopeDetails.DomainName.
                status = AdvApi32.ImpersonateValidUser(resolvedpermissionUser, domainName, password);

                if (status)
                {
                    // Only checks that the Security log can be opened under the impersonated
                    // identity; no records are read.
                    hEvenLog = OpenEventLog(machineName, providerName);
                    lastWin32Error = Marshal.GetLastWin32Error();
                    Tracer.Log("lastWin32Error:", new object[] { lastWin32Error });
                    // The result is one of two fixed strings chosen only by whether the returned
                    // handle is zero.
                    if (IntPtr.Zero == hEvenLog)
                        rslt = "APIeventLog failes";
                    else
                        rslt = "APIE.GticAPIereadPermission";

                    // CloseEventLog is called in both branches.
                    CloseEventLog(hEvenLog);
                }
                else
                    rslt = "Insufficient";
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
                // The exception message becomes the return value, so callers cannot tell it from
                // the fixed strings by type.
                rslt = e.Message;
                ErrorLog.UpdateErrorDetails("Error in CheckAPIEventLogReadPermission", e);
            }
            finally
            {
                // Undoes impersonation only when it succeeded, unlike the other entry points.
                if (status)
                    AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { rslt });
            return rslt;
        }

        /// <summary>
        /// Reports whether a DC's Security log can be opened, its record number range, and how long
        /// a 1000-record scan takes, all in one DCQueryStatus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DCQueryStatus GetDcsQueryStatus(ScopeDetails scopeDetails, string dcName)
        {
            Tracer.LogEntrace(new object[] { scopeDetails.DomainName, dcName });
            DCQueryStatus DCQueryStatus = new DCQueryStatus();
            DCQueryStatus.DCName = dcName;
            bool status = false;
            try
            {
                string password = string.Empty;

                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    Tracer.Log("Passssssssssword is null", new object[] { });
                // Passes scopeDetails.UserName as is, without the IPUtilities resolution the other
                // entry points apply.
                status = AdvApi32.ImpersonateValidUser(scopeDetails.UserName, scopeDetails.DomainName, password);

                Tracer.Log("GetDcsQueryStatus::After Impersonation...", new object[] { status });
                if (status)
                {
                    int erroCode = 0;
                    // The error code is the last Win32 error read right after OpenEventLog, even
                    // when a handle was returned.
                    IntPtr hEventLog = OpenEventLogHandle(dcName, providerName, out erroCode);
                    // A returned handle counts as connected; without one, only 0 and 997 count as
                    // connected, and the records below are read only when a handle exists.
                    if (IntPtr.Zero == hEventLog && 0 != erroCode && OverlappedIoOperationIsInProgress != erroCode)
                    {
                        Tracer.Log("GetDcsQueryStatus::Hidden Inside IF..", new object[] { });
                        DCQueryStatus.isConnected = "Not connected";
                    }
                    else
                    {
                        Tracer.Log("GetDcsQueryStatus::Hidden Else Inside", new object[] { });
                        DCQueryStatus.isConnected = "Connected";
                    }
                    DCQueryStatus.errorStatus = erroCode;
                    // Record range and timing are filled only when a handle was obtained.
                    if (IntPtr.Zero != hEventLog)
                    {
                        uint dwOldestRecordNumber = 0;
                        // Oldest and highest record numbers give the range currently held in the
                        // DC's log.
                        uint dwHightesRecordNumber = GetLastRecordNumber(hEventLog, out dwOldestRecordNumber);
                        DCQueryStatus.firstRecord = dwOldestRecordNumber;
                        DCQueryStatus.lastRecord = dwHightesRecordNumber;


                        var eventIDs = lstDCLogonFailureEventsIDs;
                        uint eventsCountToCheck = 1000;
                        EVT_READ_FLAGS flag1 = EVT_READ_FLAGS.EVENTLOG_SEQUENTIAL_READ;
                        EVT_READ_FLAGS flag2 = EVT_READ_FLAGS.EVENTLOG_BACKWARDS_READ;
                        // startTime and endtime bracket a backwards read of up to 1000 records
                        // whose results are discarded; only the elapsed time is recorded.
                        DCQueryStatus.startTime = DateTime.Now.ToUniversalTime();
                        uint dwRecordNumber = 0;
                        ReadEvents(hEventLog, eventIDs, EventLogEntryType.FailureAudit, flag1, flag2, eventsCountToCheck, dwRecordNumber);
                        DCQueryStatus.endtime = DateTime.Now.ToUniversalTime();
                        // The handle is closed here; ReadEvents never closes the handle it is
                        // given.
                        CloseEventLog(hEventLog);
                    }
                }
                else
                    DCQueryStatus.errorReason = "Can not Impersonate with cerdentilas rt.." + status;
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
                // The exception message is returned in errorReason instead of being thrown.
                DCQueryStatus.errorReason = e.Message;
                ErrorLog.UpdateErrorDetails("Error in GetDcsQueryStatus", e);
            }
            finally
            {
                AdvApi32.UndoImpersonation();
            }
            Tracer.LogExit(new object[] { DCQueryStatus.errorReason });
            return DCQueryStatus;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// First, get the DC RIDs that failed to login,
        /// Second, get the Lockout events happend
        /// Both are represeted in one thinggy.
        /// Store this infomation in the new LockedReason table.
        /// 
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="dcName"></param>
        /// <param name="userName"></param>
        /// <param name="lockedAccountId"></param>
        /// <param name="scopeDetails"></param>
        /// <param name="neededEventsToTake"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateInformationForLockedUser(string domainName, string dcName, string userName, long lockedAccountId,
            ScopeDetails scopeDetails, int neededEventsToTake)
        {
            // Three stages with database writes in order: recent DC failure events; the newest DC
            // lockout event; then the client failure events on the machine that lockout names as
            // its source.
            Tracer.LogEntrace(new object[] { domainName, dcName, userName, lockedAccountId });

            //updaitng the Reason : events for DC events
            uint eventsCountToCheck = 0;
            var eventIDs = new List<uint>();
            eventIDs = lstDCLogonFailureEventsIDs;
            // Up to 2000 of the DC's newest records are walked for FailureAudit entries in the DC
            // logon-failure list for this user.
            eventsCountToCheck = 2000;
            uint dwRecordNumber = 0;
            EVT_READ_FLAGS flag1 = EVT_READ_FLAGS.EVENTLOG_SEQUENTIAL_READ;
            EVT_READ_FLAGS flag2 = EVT_READ_FLAGS.EVENTLOG_BACKWARDS_READ;
            List<EventLogWrapper> events = GetEventsForThisUserUsingAPI(dcName, userName, eventsCountToCheck, eventIDs,
                flag1, flag2, EventLogEntryType.FailureAudit, dwRecordNumber);
            Tracer.Log("APIEventLogUtilities.lstDCLogonFailureEventsIDs...", new object[] { events.Count });
            events.Sort((x, y) => DateTime.Compare(y.TimeGenerated, x.TimeGenerated));
            // DC failure events are capped at neededEventsToTake itself, not twice it as for
            // client events.
            if (neededEventsToTake < events.Count)
                events = events.GetRange(0, neededEventsToTake);
            Tracer.Log("APIEventLogUtilities.lstDCLogonFailureEventsIDs.after.", new object[] { events.Count });
            // The reason table is updated only when at least one DC failure event was found.
            if (0 < events.Count)
                AccountLockoutDBUtilities.UpdateLockoutReasonTable(lockedAccountId, events, domainName);

            //Description  :updaitng the Reason : events for Locked EVENT
            eventIDs = lstDCLockoutEventIDs;
            // A second, independent walk of up to 2000 newest DC records, this time for
            // SuccessAudit lockout IDs.
            eventsCountToCheck = 2000;
            EventLogWrapper lockoutEvent = null;
            List<EventLogWrapper> Lockouts = GetEventsForThisUserUsingAPI(dcName, userName, eventsCountToCheck, eventIDs,
                flag1, flag2, EventLogEntryType.SuccessAudit, dwRecordNumber);
            Tracer.Log("APIEventLogUtilities.lstDCLockoutEventIDs...", new object[] { Lockouts.Count });
            if (0 < Lockouts.Count)
            {
                DateTime lockouttimeMax = Lockouts.Max(lst => lst.TimeGenerated);
                // Comparing with >= against the maximum selects the same records as equality, so
                // this is the newest lockout, first in list order on ties.
                lockoutEvent = Lockouts.Where(lst => lst.TimeGenerated >= lockouttimeMax).FirstOrDefault();
                List<EventLogWrapper> tempList = new List<EventLogWrapper>();
                tempList.Add(lockoutEvent);



                // The lockout event is written on its own as a one-item list, before its row id is
                // looked up.
                AccountLockoutDBUtilities.UpdateLockoutReasonTable(lockedAccountId, tempList, domainName);

                // Looks up the row just written by account id and the lockout time, so it depends
                // on the write above having happened.
                long lockReasonTableID = AccountLockoutDBUtilities.GetLockoutReasonTableIDForThisLockedAccountId(lockedAccountId, lockoutEvent.TimeGenerated);
                // The lockout event's SourceHostName is resolved to a machine name, and that
                // machine's log is read next.
                string sourcemachineName = IPUtilities.GetMachineNameFromIPAddress(lockoutEvent.SourceHostName, domainName);

                //Description : Get the events for the source if its DEAD still stores the values
                eventIDs = lstClientEventIDs;
                // Up to 1000 newest records on the source machine; if it cannot be opened, the
                // list is empty and processing continues with no source events.
                eventsCountToCheck = 1000;
                List<EventLogWrapper> events4SourceHost = GetEventsForThisUserUsingAPI(sourcemachineName, userName, eventsCountToCheck, eventIDs,
                    flag1, flag2, EventLogEntryType.FailureAudit, dwRecordNumber);

                Tracer.Log("APIEventLogUtilities.events4SourceHost..", new object[] { events4SourceHost.Count });
                events4SourceHost.Sort((x, y) => DateTime.Compare(y.TimeGenerated, x.TimeGenerated));

                // Source events are capped at twice neededEventsToTake after sorting newest first.
                if ((2 * neededEventsToTake) < events4SourceHost.Count)
                    events4SourceHost = events4SourceHost.GetRange(0, (2 * neededEventsToTake));

                Tracer.Log("APIEventLogUtilities.events4SourceHost.after..", new object[] { events4SourceHost.Count });

                //this should not be null or empty, it better to be atleast the dirct caude. for these lockout evet.
                HostUtilities.GetHostOsType(scopeDetails, ref sourcemachineName);
                string reason = string.Empty;

                // Each source event gets its own reason before the list is stored.
                foreach (EventLogWrapper eventWrepper in events4SourceHost)
                {
                    AnalyzerUtilities.GetReasonFromSourceEventLogWrapper(domainName, eventWrepper,
                        out reason);
                    eventWrepper.Reason = reason;
                }
                // Called even when the source list is empty.
                AccountLockoutDBUtilities.UpdateLockoutReasonTable(lockedAccountId, events4SourceHost, domainName);
                //updating all the best things that we have known abt that user.
                PossibleLockoutSources possibleLockoutSource = PossibleLockoutSources.GettingPossibleLockoutSourcesForUserInThisMachineUsingAPI(scopeDetails, sourcemachineName, userName);
                // Ties the possible lockout sources found on the source machine to the lockout row
                // id fetched above.
                AccountLockoutDBUtilities.UpdatePossibleLockoutSources(domainName, possibleLockoutSource, lockedAccountId,
                    lockReasonTableID, null);

                // DC failure events are annotated and stored only when source events exist to
                // explain them.
                if (0 < events4SourceHost.Count)
                {

                    foreach (EventLogWrapper evnt in events)
                    {
                        // Each DC failure event is paired with the source event closest to its
                        // time, and that event's reason is carried into the DC event's text.
                        EventLogWrapper sourcevnt = AnalyzerUtilities.GetCloseSoureceEventLogWrapperForThisTime(events4SourceHost, evnt.TimeGenerated);
                        var strBuilder = new StringBuilder();
                        string reason4 = strBuilder.Append(ClientReasonFoundType.Reason.ToString()).Append("Because ").Append(sourcevnt.Reason).Append(" on source.").ToString();
                        evnt.Reason = reason4;
                        // Overwrites DCName and SourceHostName so the stored rows name this DC and
                        // the resolved source machine.
                        evnt.DCName = dcName;
                        evnt.SourceHostName = sourcemachineName;
                    }

                    //using the same eventlog wrapper here. 
                    //add the lockout event on the DC because this Lockout event is the DC event.
                    if (lockoutEvent != null)
                        events.Add(lockoutEvent);
                    // Stores the annotated DC failure events together with the lockout event in
                    // one call.
                    EventLogDBUtilities.UpdateEventLogWithReason(domainName, dcName, events);
                }
            }
            else
                Tracer.Log("APIEventLogUtilities.lstDCLockoutEventIDs..Count:", new object[] { });

            Tracer.LogExit(new object[] { });
        }

        /// <summary>
        /// Gets all the events for this user for any given event IDs.
        /// </summary>
        /// <param name="hostName"></param>
        /// <param name="userName"></param>
        /// <param name="eventsCountToCheck"></param>
        /// <param name="lstEventIDs"></param>
        /// <param name="flag1"></param>
        /// <param name="flag2"></param>
        /// <param name="eventLogEntrytype"></param>
        /// <param name="dwRecordNumber"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<EventLogWrapper> GetEventsForThisUserUsingAPI(string hostName, string userName, uint eventsCountToCheck,
            List<uint> lstEventIDs, EVT_READ_FLAGS flag1, EVT_READ_FLAGS flag2, EventLogEntryType eventLogEntrytype, uint dwRecordNumber)
        {

            // Opens its own handle on hostName and closes it before returning; callers pass only
            // names, flags, a record limit and a starting record number.
            Tracer.LogEntrace(new object[] { hostName, userName, eventsCountToCheck, lstEventIDs, flag1, flag2, eventLogEntrytype });
            List<EventLogWrapper> rslt = new List<EventLogWrapper>();
            int erroCode = 0;
            // If the log cannot be opened, an empty list is returned at once and no buffer is
            // allocated.
            IntPtr hEventLog = OpenEventLogHandle(hostName, providerName, out erroCode);
            if (IntPtr.Zero == hEventLog)
            {
                Tracer.Log("GetEventsForThisUserUsingAPI::Insode retun Empty...", new object[] { });
                Tracer.LogExit(new object[] { rslt.Count });
                return rslt;
            }
            Tracer.Log("GetEventsForThisUserUsingAPI::Inside befire read While.....", new object[] { });
            uint evRecoCount = 0;
            uint pnBytesRead = 0;
            uint pnMinNumberOfBytesNeeded = 0;

            // The buffer starts at MAX_RECORD_BUFFER_SIZE and only grows when a single record
            // needs more space.
            uint nNumberOfBytesToRead = MAX_RECORD_BUFFER_SIZE;

            // One unmanaged buffer is reused by every read in the loop and freed once after it.
            IntPtr lpBuffer = Marshal.AllocHGlobal((int)nNumberOfBytesToRead);
            do
            {
                // dwRecordNumber is passed unchanged to every read; sequential reads continue from
                // the handle's position and ignore it.
                if (!APIEventLogUtilities.ReadEventLog(hEventLog, flag1 | flag2, dwRecordNumber, lpBuffer,
                        nNumberOfBytesToRead, out pnBytesRead, out pnMinNumberOfBytesNeeded))
                {
                    erroCode = Marshal.GetLastWin32Error();
                    // Any error other than a too-small buffer ends the loop, including
                    // ERROR_HANDLE_EOF at the end of the log.
                    if (erroCode != ERROR_INSUFFICIENT_BUFFER)
                    {
                        break;
                    }
                    // Grows the buffer to the size the API reported, then retries the same read
                    // once; a second failure ends the loop.
                    lpBuffer = Marshal.ReAllocHGlobal(lpBuffer, (IntPtr)(Convert.ToInt32(pnMinNumberOfBytesNeeded)));
                    if (!APIEventLogUtilities.ReadEventLog(hEventLog, flag1 | flag2, dwRecordNumber, lpBuffer,
                    nNumberOfBytesToRead, out pnBytesRead, out pnMinNumberOfBytesNeeded))
                    {
                        erroCode = Marshal.GetLastWin32Error();
                        break;
                    }
                }

                IntPtr pOffset = lpBuffer;
                // Records are walked only within the bytes actually read, so a partly filled
                // buffer is handled.
                IntPtr pEndOfRecords = (IntPtr)(lpBuffer.ToInt64() + pnBytesRead);
                APIEventLogParser apiEventLogParser = new APIEventLogParser();
                while (pOffset.ToInt64() < pEndOfRecords.ToInt64())
                {
                    EVENTLOGRECORD evlr = (EVENTLOGRECORD)Marshal.PtrToStructure(pOffset, typeof(EVENTLOGRECORD));
                    evRecoCount += 1;
                    // Entry type and event ID are checked on the raw header before any copy or
                    // parse, so non-matching records cost only the header read.
                    if (eventLogEntrytype.Equals((EventLogEntryType)evlr.EventType) && (lstEventIDs.Contains(evlr.EventID)))
                    {
                        // The whole record, header plus variable part, is copied into a managed
                        // array for the parser.
                        byte[] Bytes = new byte[evlr.Length];
                        Marshal.Copy(pOffset, Bytes, 0, (int)evlr.Length);
                        EventLogWrapper eventLogWrapper = apiEventLogParser.GetEventLogWrapper(Bytes);
                        // The user name comes from the parsed message according to the event ID
                        // and is compared case-insensitively with userName.
                        string tempUserName = EventLogHelper.GetUserName(eventLogWrapper.Message, eventLogWrapper.EventID);
                        if (userName.Equals(tempUserName, StringComparison.InvariantCultureIgnoreCase))
                            rslt.Add(eventLogWrapper);
                    }
                    // Every record walked counts toward the limit, matched or not; e.g. a limit of
                    // 2000 stops after 2000 records even if none matched.
                    if (evRecoCount >= eventsCountToCheck)
                    {
                        break;
                    }
                    // Adds the record's Length to step to the next record header.
                    pOffset = (IntPtr)(pOffset.ToInt64() + evlr.Length);
                }
            } while (erroCode != ERROR_HANDLE_EOF && evRecoCount < eventsCountToCheck);
            // The buffer and handle are released on every path after the handle was opened.
            Marshal.FreeHGlobal(lpBuffer);
            CloseEventLogHandle(hEventLog);
            Tracer.LogExit(new object[] { rslt.Count, erroCode });
            return rslt;
        }

        /// <summary>
        /// Gets the last 10 events that updates these two _DcEventLogUpdateTable
        /// This gets called with a separat enew thread.
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="hostName"></param>
        /// <param name="dcsLastRecordId"></param>
        /// <param name="lastRecordIdToUpdate"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateMostRecentDCEvents(string domainName, string hostName, uint dcsLastRecordId,
            ref uint lastRecordIdToUpdate)
        {
            // Reads DC pre-authentication failure records added since a stored record number, in
            // forward batches, and stores them; the highest record number becomes the next
            // checkpoint.
            Tracer.LogEntrace(new object[] { domainName, hostName, dcsLastRecordId });
            // Set first so any early return leaves the caller's checkpoint unchanged.
            lastRecordIdToUpdate = dcsLastRecordId;
            int erroCode = 0;
            IntPtr hEventLog = OpenEventLogHandle(hostName, providerName, out erroCode);
            // If the DC's log cannot be opened, the method returns without reading and without
            // advancing the checkpoint.
            if (IntPtr.Zero == hEventLog)
            {
                Tracer.Log("UpdateMostRecentDCEvents::Inside retunr", new object[] { });
                return;
            }
            Tracer.Log("UpdateMostRecentDCEvents::Inside BEfore while", new object[] { });
            uint eventsCountToCheck = 0;
            uint eventCountToCheckMax = 15000;
            uint oldestRecordNumber = 0;
            uint lockSourcerecordNumber = 0;
            // Gets the current oldest and highest record numbers to decide where reading starts.
            uint hightesRecordNumber = APIEventLogUtilities.GetLastRecordNumber(hEventLog, out oldestRecordNumber);
            // The stored id is still in the log: read from it to the end. E.g. oldest 1000,
            // highest 5000, stored 4000 gives 1000 records starting at 4000; stored 5000 gives 0
            // and nothing is read.
            if (dcsLastRecordId >= oldestRecordNumber && dcsLastRecordId <= hightesRecordNumber)
            {
                eventsCountToCheck = hightesRecordNumber - dcsLastRecordId;
                lockSourcerecordNumber = dcsLastRecordId;
            }
            else if (dcsLastRecordId != 0 && oldestRecordNumber > dcsLastRecordId)
            {
                eventsCountToCheck = hightesRecordNumber - oldestRecordNumber;
                lockSourcerecordNumber = oldestRecordNumber;
            }
            else
            {
                // No stored id, or one above the highest record: read only about the last 100
                // records. E.g. highest 5000 starts at 4899.
                eventsCountToCheck = 100;
                lockSourcerecordNumber = (hightesRecordNumber - oldestRecordNumber > eventsCountToCheck + 1) ? hightesRecordNumber - (eventsCountToCheck + 1) : oldestRecordNumber;
            }
            // Caps the read at 15000 records by moving the start forward; e.g. 20000 records from
            // 1000 becomes 15000 from 6000.
            if (eventsCountToCheck > eventCountToCheckMax)
            {//this is to avoid if the DC is at too much of the load, only the most recent records up to the maximum are read
                lockSourcerecordNumber = lockSourcerecordNumber + ((eventsCountToCheck - eventCountToCheckMax));//updating the record number
                eventsCountToCheck = eventCountToCheckMax;
            }
            bool updateEvents = true;
            // Reads in batches of 500 and shrinks the last batch to what is left; e.g. 1200
            // records read as 500, 500 and 200.
            uint takeCount = 500;
            Console.WriteLine("Updating event information tooo...." + eventsCountToCheck);
            while (updateEvents)
            {
                if (eventsCountToCheck > 0)
                {
                    if (takeCount > eventsCountToCheck)
                        takeCount = eventsCountToCheck;

                    var eventIDs = lstDCPreAuthFailureEvents;
                    // Seek-forward read from lockSourcerecordNumber on the already open handle,
                    // keeping only FailureAudit records whose ID is in the pre-auth list.
                    List<EventLogWrapper> events = APIEventLogUtilities.ReadEvents(hEventLog, eventIDs, EventLogEntryType.FailureAudit,
                        EVT_READ_FLAGS.EVENTLOG_SEEK_READ, EVT_READ_FLAGS.EVENTLOG_FORWARDS_READ, takeCount, lockSourcerecordNumber);
                    // The start advances by the batch size whether or not every record in it
                    // matched.
                    lockSourcerecordNumber = lockSourcerecordNumber + takeCount;
                    Console.WriteLine("^^^^^^^^^--------" + lockSourcerecordNumber);
                    if (0 < events.Count)
                    {
                        DateTime start = DateTime.Now;
                        // Only non-empty batches are written to the database.
                        EventLogDBUtilities.UpdateEventLog(domainName, hostName, events);
                        Console.WriteLine(string.Format("inside update event of DCS....{0}...time.....{1}", events.Count.ToString(), DateTime.Now.Subtract(start).ToString()));
                    }
                    eventsCountToCheck = eventsCountToCheck - takeCount;
                }
                else
                    updateEvents = false;
            }
            // The handle is closed here because ReadEvents leaves it open.
            CloseEventLogHandle(hEventLog);
            // Reached only after a successful open, so the checkpoint advances only when the log
            // was read.
            lastRecordIdToUpdate = hightesRecordNumber;
            Tracer.LogExit(new object[] { });
        }

        /// <summary>
        /// Reads up to eventsCountToCheck records from the given event log handle,
        /// starting at dwRecordNumber, and returns the ones matching the given event IDs and entry type.
        /// dwRecordOffset:
        /// The offset of the first record to be read, as an index in the event log. The oldest entry into the event log is offset 1.
        /// </summary>
        /// <param name="hEventLog"></param>
        /// <param name="lstEventIDs"></param>
        /// <param name="eventLogEntrytype"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<EventLogWrapper> ReadEvents(IntPtr hEventLog, List<uint> lstEventIDs,
            EventLogEntryType eventLogEntrytype, EVT_READ_FLAGS flag1, EVT_READ_FLAGS flag2,
            uint eventsCountToCheck, uint dwRecordNumber)
        {

            // Unlike GetEventsForThisUserUsingAPI, this works on a handle owned by the caller,
            // does not filter by user, and does not close the handle.
            Tracer.LogEntrace(new object[] { hEventLog, lstEventIDs, eventLogEntrytype, flag1, flag2, eventsCountToCheck, dwRecordNumber });
            List<EventLogWrapper> retLogWrapper = new List<EventLogWrapper>();

            uint evRecoCount = 0;
            int erroCode = 0;
            uint pnBytesRead = 0;
            uint pnMinNumberOfBytesNeeded = 0;
            uint nNumberOfBytesToRead = MAX_RECORD_BUFFER_SIZE;
            // The buffer is allocated once here and freed after the loop.
            IntPtr lpBuffer = Marshal.AllocHGlobal((int)nNumberOfBytesToRead);
            bool loopin = true;
            while (loopin)
            {
                if (!APIEventLogUtilities.ReadEventLog(hEventLog, flag1 | flag2, dwRecordNumber, lpBuffer,
                        nNumberOfBytesToRead, out pnBytesRead, out pnMinNumberOfBytesNeeded))
                {
                    erroCode = Marshal.GetLastWin32Error();
                    Tracer.Log("retring...", new object[] { erroCode });
                    // Any failure other than a too-small buffer ends the read, with erroCode left
                    // for the exit check.
                    if (erroCode != ERROR_INSUFFICIENT_BUFFER)
                    {
                        break;
                    }
                    // Grows the buffer to the reported minimum and retries the same read once.
                    lpBuffer = Marshal.ReAllocHGlobal(lpBuffer, (IntPtr)(Convert.ToInt32(pnMinNumberOfBytesNeeded)));
                    if (!APIEventLogUtilities.ReadEventLog(hEventLog, flag1 | flag2, dwRecordNumber, lpBuffer,
                           nNumberOfBytesToRead, out pnBytesRead, out pnMinNumberOfBytesNeeded))
                    {
                        erroCode = Marshal.GetLastWin32Error();
                        Tracer.Log("retring...2...", new object[] { erroCode });
                        break;
                    }
                }
                IntPtr pOffset = lpBuffer;
                IntPtr pEndOfRecords = (IntPtr)(lpBuffer.ToInt64() + pnBytesRead);
                APIEventLogParser apiEventLogParser = new APIEventLogParser();
                while (pOffset.ToInt64() < pEndOfRecords.ToInt64())
                {
                    EVENTLOGRECORD evlr = (EVENTLOGRECORD)Marshal.PtrToStructure(pOffset, typeof(EVENTLOGRECORD));
                    evRecoCount += 1;
                    // Keeps the number of the record after the last walked one in dwRecordNumber,
                    // and the next outer read passes it as the offset, so a seek read on the next
                    // pass starts after that record.
                    dwRecordNumber = (flag2 == EVT_READ_FLAGS.EVENTLOG_BACKWARDS_READ) ? evlr.RecordNumber - 1 : evlr.RecordNumber + 1;
                    //EventLogEntryType status check also
                    if (lstEventIDs.Contains(evlr.EventID) && eventLogEntrytype.Equals((EventLogEntryType)evlr.EventType))
                    {
                        byte[] Bytes = new byte[evlr.Length];
                        Marshal.Copy(pOffset, Bytes, 0, (int)evlr.Length);
                        EventLogWrapper eventLogWrapper = apiEventLogParser.GetEventLogWrapper(Bytes);
                        retLogWrapper.Add(eventLogWrapper);
                    }
                    // The limit counts all records walked, so takeCount in
                    // UpdateMostRecentDCEvents bounds records read, not matches.
                    if (evRecoCount >= eventsCountToCheck)
                    {
                        Tracer.Log("retring...3...", new object[] { erroCode });
                        break;
                    }
                    // Steps to the next record by its Length.
                    pOffset = (IntPtr)(pOffset.ToInt64() + evlr.Length);
                }
                // Stops at the end of the log or once enough records have been walked; otherwise
                // another buffer is read from the updated dwRecordNumber.
                if (erroCode == ERROR_HANDLE_EOF || (evRecoCount >= eventsCountToCheck))
                {
                    Tracer.Log("retring...4...", new object[] { erroCode });
                    break;
                }
            };
            // Frees the buffer; the handle stays open for the caller.
            Marshal.FreeHGlobal(lpBuffer);
            Tracer.LogExit(new object[] { retLogWrapper.Count });
            return retLogWrapper;
        }

        /// <summary>
        /// Reads the particular recorder give for a DC.
        /// Good to check whether that recrdo exists or not else source will be checked with the other DCs in failure or success.
        /// </summary>
        /// <param name="targetUserName"></param>
        /// <param name="targetHostName"></param>
        /// <param name="lstEventsToCollect"></param>
        /// <param name="eventLogEntrytype"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<EventLogWrapper> GetRequestedEventsForThisUserInThisMachine(string targetUserName, string targetHostName,
            List<uint> lstEventsToCollect, EventLogEntryType eventLogEntrytype, DateTime from, DateTime to, DateTime timeGenerated)
        {
            // Finds where timeGenerated falls in the log by searching record numbers, then reads a
            // small window forward from there and keeps events between from and to.
            Tracer.LogEntrace(new object[] { targetUserName, targetHostName, from, to, timeGenerated });
            List<EventLogWrapper> rslt = new List<EventLogWrapper>();
            //Number of events we are going to take
            int erroCode = 0;
            IntPtr hEventLog = OpenEventLogHandle(targetHostName, providerName, out erroCode);
            Console.WriteLine("-----------!!!!!!!----" + hEventLog);
            // An empty list is returned when the log cannot be opened.
            if (IntPtr.Zero == hEventLog)
            {
                Tracer.Log("GetRequestedEventsForThisUserInThisMachine::Inside retunr", new object[] { });
                Tracer.LogExit(new object[] { rslt.Count, erroCode });
                return rslt;
            }
            Tracer.Log("GetRequestedEventsForThisUserInThisMachine::Inside before while", new object[] { });
            uint oldestRecordNumber = 0;
            uint lastRecordNumber = GetLastRecordNumber(hEventLog, out oldestRecordNumber);
            uint oldestRecordNoTemp = oldestRecordNumber;
            EVT_READ_FLAGS flag1 = EVT_READ_FLAGS.EVENTLOG_SEEK_READ;
            EVT_READ_FLAGS flag2 = EVT_READ_FLAGS.EVENTLOG_FORWARDS_READ;
            // Reads the oldest record forward and the newest record backward to get the time range
            // the log covers.
            EventLogWrapper eventWrapperLowRanger = ReadThisParticularEvent(hEventLog, flag1, flag2, oldestRecordNoTemp);
            uint lastRecordNoTemp = lastRecordNumber;
            flag1 = EVT_READ_FLAGS.EVENTLOG_SEEK_READ;
            flag2 = EVT_READ_FLAGS.EVENTLOG_BACKWARDS_READ;
            EventLogWrapper eventWrapperUpperRange = ReadThisParticularEvent(hEventLog, flag1, flag2, lastRecordNoTemp);


            // Both boundary records must be readable; otherwise the search is skipped and an empty
            // list is returned.
            if (null != eventWrapperLowRanger && null != eventWrapperUpperRange)
            {
                // The search runs only when timeGenerated lies within the log's time range;
                // otherwise a message is logged and the list stays empty.
                if ((timeGenerated >= eventWrapperLowRanger.TimeGenerated) && (timeGenerated <= eventWrapperUpperRange.TimeGenerated))
                {
                    bool evfound = false;
                    uint approxNumberOfEvnt2Take = 200;
                    bool isBackWard = true;

                    uint neededEvents = 0;
                    uint NumberOfEvnt2Take = 0;
                    uint rangeMidpoint = 0;

                    flag1 = EVT_READ_FLAGS.EVENTLOG_SEEK_READ;
                    flag2 = EVT_READ_FLAGS.EVENTLOG_FORWARDS_READ;
                    // Starts halfway between the bounds, e.g. oldest 1000 and last 5000 give 3000.
                    rangeMidpoint = (lastRecordNoTemp + oldestRecordNoTemp) / 2;
                    while (!evfound)
                    {
                        lastRecordNumber = rangeMidpoint;
                        EventLogWrapper rangeMidPointeventWrapper = ReadThisParticularEvent(hEventLog, flag1, flag2, lastRecordNumber);

                        // If the target time is no later than the midpoint record's time, the
                        // upper bound moves down to the midpoint; otherwise the lower bound moves
                        // up.
                        if ((timeGenerated >= eventWrapperLowRanger.TimeGenerated) && (timeGenerated <= rangeMidPointeventWrapper.TimeGenerated))
                        {
                            lastRecordNoTemp = rangeMidpoint;
                            eventWrapperUpperRange = rangeMidPointeventWrapper;
                            rangeMidpoint = (lastRecordNoTemp + oldestRecordNoTemp) / 2;
                        }
                        else
                        {
                            oldestRecordNoTemp = rangeMidpoint;
                            eventWrapperLowRanger = rangeMidPointeventWrapper;
                            rangeMidpoint = (oldestRecordNoTemp + lastRecordNoTemp) / 2;
                        }
                        // Remaining span in record numbers; the loop repeats until it is 200 or
                        // fewer.
                        neededEvents = (lastRecordNoTemp - oldestRecordNoTemp);
                        if (approxNumberOfEvnt2Take >= neededEvents)
                        {
                            // A span under 100 is widened by 100 records, e.g. 60 reads 160
                            // records; a span of 100 to 200 is read as is, e.g. 150 reads 150.
                            if ((float)neededEvents < ((float)approxNumberOfEvnt2Take / (float)2))
                                NumberOfEvnt2Take = neededEvents + (approxNumberOfEvnt2Take / 2);
                            else
                                NumberOfEvnt2Take = neededEvents;

                            flag1 = EVT_READ_FLAGS.EVENTLOG_SEEK_READ;
                            flag2 = EVT_READ_FLAGS.EVENTLOG_FORWARDS_READ;
                            // Reads forward from the lower bound through a fresh handle, with user
                            // and ID filtering done in GetEventsForThisUserUsingAPI.
                            rslt = GetEventsForThisUserUsingAPI(targetHostName, targetUserName, NumberOfEvnt2Take,
                                lstEventsToCollect, flag1, flag2, eventLogEntrytype, oldestRecordNoTemp);

                            // Keeps only events with TimeGenerated between from and to inclusive.
                            rslt = rslt.Where(lst => lst.TimeGenerated >= from && lst.TimeGenerated <= to).ToList();
                            break;
                        }
                    }
                }
                else
                    Tracer.Log("GetRequestedEventsForThisUserInThisMachine::Error is with Window's DateTime retriver method.........", new object[] { });
            }
            CloseEventLogHandle(hEventLog);
            Tracer.LogExit(new object[] { rslt.Count });
            return rslt;
        }

        /// <summary>
        /// Reads the particular record given, and checks whether it exits or no. 
        /// 
        /// </summary>
        /// <param name="hEventLog"></param>
        /// <param name="flag1"></param>
        /// <param name="flag2"></param>
        /// <param name="dwRecordNumber"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static EventLogWrapper ReadThisParticularEvent(IntPtr hEventLog, EVT_READ_FLAGS flag1,
            EVT_READ_FLAGS flag2, uint dwRecordNumber)
        {
            // Returns the first record from one read at dwRecordNumber in the given direction, or
            // null when nothing was read.
            Tracer.LogEntrace(new object[] { hEventLog, flag1, flag2 });
            EventLogWrapper retWrapper = null;
            int erroCode = 0;
            uint pnBytesRead = 0;
            uint pnMinNumberOfBytesNeeded = 0;
            uint nNumberOfBytesToRead = MAX_RECORD_BUFFER_SIZE;
            // The buffer is freed after the single record is parsed.
            IntPtr lpBuffer = Marshal.AllocHGlobal((int)nNumberOfBytesToRead);
            if (!APIEventLogUtilities.ReadEventLog(hEventLog, flag1 | flag2, dwRecordNumber, lpBuffer,
                      nNumberOfBytesToRead, out pnBytesRead, out pnMinNumberOfBytesNeeded))
            {
                erroCode = Marshal.GetLastWin32Error();
                // Only a too-small buffer gets one retry; any other failure falls through to the
                // walk.
                if (erroCode == ERROR_INSUFFICIENT_BUFFER)
                {
                    lpBuffer = Marshal.ReAllocHGlobal(lpBuffer, (IntPtr)(Convert.ToInt32(pnMinNumberOfBytesNeeded)));
                    if (!APIEventLogUtilities.ReadEventLog(hEventLog, flag1 | flag2, dwRecordNumber, lpBuffer,
                        nNumberOfBytesToRead, out pnBytesRead, out pnMinNumberOfBytesNeeded))
                        erroCode = Marshal.GetLastWin32Error();
                }
            }

            IntPtr pOffset = lpBuffer;
            // The walk is bounded by pnBytesRead, so a read that returned no bytes leaves
            // retWrapper null.
            IntPtr pEndOfRecords = (IntPtr)(lpBuffer.ToInt64() + pnBytesRead);
            APIEventLogParser apiEventLogParser = new APIEventLogParser();
            // Breaks after the first record, so only one wrapper is ever built.
            while (pOffset.ToInt64() < pEndOfRecords.ToInt64())
            {
                EVENTLOGRECORD evlr = (EVENTLOGRECORD)Marshal.PtrToStructure(pOffset, typeof(EVENTLOGRECORD));
                Console.WriteLine(evlr.RecordNumber.ToString());
                dwRecordNumber = evlr.RecordNumber;
                byte[] Bytes = new byte[evlr.Length];
                Marshal.Copy(pOffset, Bytes, 0, (int)evlr.Length);
                retWrapper = apiEventLogParser.GetEventLogWrapper(Bytes);
                Tracer.Log("In::", new object[] { dwRecordNumber, retWrapper.TimeGenerated });
                break;
            }
            Marshal.FreeHGlobal(lpBuffer);
            Tracer.LogExit(new object[] { });
            return retWrapper;
        }

        /// <summary>
        /// First remotr espoince when coling OPENEVNT LOG
        /// </summary>
        /// <param name="hostName"></param>
        /// <param name="providerName"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IntPtr OpenEventLogHandle(string hostName, string providerName, out int status)
        {
            Tracer.LogEntrace(new object[] { hostName, providerName });
            // status is the last Win32 error read right after OpenEventLog, whether or not a
            // handle came back; GetDcsQueryStatus relies on this value.
            status = 0;
            IntPtr eventLogHandle = IntPtr.Zero;
            try
            {
                eventLogHandle = OpenEventLog(hostName, providerName);
                status = Marshal.GetLastWin32Error();
                Console.WriteLine(status);
                if (IntPtr.Zero == eventLogHandle)
                    CloseEventLog(eventLogHandle);
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
            }
            Tracer.LogExit(new object[] { eventLogHandle, status });
            return eventLogHandle;
        }

        /// <summary>
        /// Closes a non-zero handle and returns the last Win32 error read after the close; a zero
        /// handle returns 0 without any call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int CloseEventLogHandle(IntPtr hEventLog)
        {
            Tracer.LogEntrace(new object[] { hEventLog });
            int erroCode = 0;
            if (IntPtr.Zero != hEventLog)
            {
                APIEventLogUtilities.CloseEventLog(hEventLog);
                erroCode = Marshal.GetLastWin32Error();
            }
            Tracer.LogExit(new object[] { erroCode });
            return erroCode;
        }

        /// <summary>
        /// Gets the last record number from the oldest record number and the number of records
        /// using the event log service api.
        /// </summary>
        /// <param name="hEventLog"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetLastRecordNumber(IntPtr hEventLog, out uint OldestRecordNumber)
        {
            // Combines the oldest record number with the record count to get the highest number.
            Tracer.LogEntrace(new object[] { hEventLog });
            int erroCode = 0;
            uint numberOfRecords = 0;
            uint lastRecordNumber = 0;
            // A failed call only records the error code, which is logged and not returned.
            if (!APIEventLogUtilities.GetOldestEventLogRecord(hEventLog, out OldestRecordNumber))
                erroCode = Marshal.GetLastWin32Error();

            if (!APIEventLogUtilities.GetNumberOfEventLogRecords(hEventLog, out numberOfRecords))
                erroCode = Marshal.GetLastWin32Error();
            Tracer.Log("Error code::", new object[] { erroCode });
            // Highest = oldest + count - 1, e.g. oldest 1000 with 4001 records gives 5000.
            lastRecordNumber = (OldestRecordNumber + numberOfRecords) - 1;
            Tracer.LogExit(new object[] { lastRecordNumber, OldestRecordNumber });
            return lastRecordNumber;
        }

        /// <summary>
        /// Gets the DC eventlog for dc logons and dc lockouts ,
        /// then filter from source system and grabs the user reason ,
        /// by asking the target machine network.
        /// returns the non duplicate event logwrapper list.
        /// 
        /// if any of the steps fail then consider the primary DC acts as 
        /// source for import too, so just let those events be as those are
        /// </summary>
        /// <param name="lstEventLogWrappers"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<EventLogWrapper> GetFinalEventLogWrappers(List<EventLogWrapper> lstEventLogWrappers, DomainUtilities domainUtilities)
        {
            // Groups events by DC, then by source host, then by user; it rewrites DC and source
            // names to resolved machine names and keeps only domain user accounts.
            Tracer.LogEntrace(new object[] { "lstEventLogWrappers.Count:" + lstEventLogWrappers.Count, domainUtilities.domain.Name });
            List<EventLogWrapper> rslt = new List<EventLogWrapper>();

            // Only events with these IDs are grouped; if none are present, the input list is
            // returned unchanged.
            List<EventLogWrapper> dcWiseTempList = lstEventLogWrappers.Where(dcEvntWrap => dcEvntWrap.EventID == 4771 ||
                dcEvntWrap.EventID == 4768 || dcEvntWrap.EventID == 4740
                || dcEvntWrap.EventID == 675 || dcEvntWrap.EventID == 672 || dcEvntWrap.EventID == 640).ToList();

            if (0 < dcWiseTempList.Count)
            {
                Tracer.Log("GetFinalEventLogWrappers::Inside IF..", new object[] { });
                string primaryDCName = domainUtilities.PrimaryDC;
                Tracer.Log("Primary Domain Contrller is to be cheked:", new object[] { primaryDCName });
                // Each pass takes the first event's DCName, extracts every event with that name
                // and removes them, so the loop ends once all events are grouped.
                while (0 < dcWiseTempList.Count)
                {
                    try
                    {
                        string wrapperDCName = dcWiseTempList[0].DCName;
                        List<EventLogWrapper> dCNameTempList = dcWiseTempList.Where(lst => lst.DCName == wrapperDCName).ToList();
                        dcWiseTempList.RemoveAll(lst => lst.DCName == wrapperDCName);
                        // The name is resolved after grouping, so grouping uses the raw DCName
                        // values.
                        wrapperDCName = IPUtilities.GetMachineNameFromIPAddress(wrapperDCName, domainUtilities.domain.Name);
                        while (0 < dCNameTempList.Count)
                        {
                            try
                            {
                                string sourceHostName = dCNameTempList[0].SourceHostName;
                                // Same take-first, extract and remove pattern, this time by raw
                                // SourceHostName within one DC group.
                                List<EventLogWrapper> sourceHostNameTempList = dCNameTempList.Where(lst => lst.SourceHostName == sourceHostName).ToList();
                                dCNameTempList.RemoveAll(lst => lst.SourceHostName == sourceHostName);
                                sourceHostName = IPUtilities.GetMachineNameFromIPAddress(sourceHostName, domainUtilities.domain.Name);
                                bool isTargetDomainController = domainUtilities.IsDomainControllerInThisDomain(sourceHostName);
                                // True only when the source is a DC of this domain, the events
                                // came from the primary DC, and the source is not the primary DC
                                // itself.
                                var isOtherDCWithPrimaryAuth = isTargetDomainController && primaryDCName.Equals(wrapperDCName, StringComparison.InvariantCultureIgnoreCase) && !primaryDCName.Equals(sourceHostName, StringComparison.InvariantCultureIgnoreCase) ? true : false;
                                sourceHostNameTempList.ForEach(lst =>
                                {
                                    // Every event in the source group gets the resolved DC and
                                    // source names and the flag.
                                    lst.DCName = wrapperDCName;
                                    lst.SourceHostName = sourceHostName;
                                    lst.IsOtherDcWithPrimaryAuth = isOtherDCWithPrimaryAuth;
                                });


                                while (0 < sourceHostNameTempList.Count)
                                {
                                    string tempUserName = sourceHostNameTempList[0].UserName;
                                    Tracer.Log("tempUserName", new object[] { tempUserName });
                                    List<EventLogWrapper> userNameTempList = sourceHostNameTempList.Where(lst => lst.UserName == tempUserName).ToList();
                                    sourceHostNameTempList.RemoveAll(lst => lst.UserName == tempUserName);
                                    // Events are added to the result only when their user is a
                                    // domain user account in the directory.
                                    if (QuaberioADUtilities.IsDomainUserAccount(domainUtilities.domain.GetDirectoryEntry(), tempUserName))
                                        rslt.AddRange(userNameTempList);
                                    else
                                        Tracer.Log("Not A domain User.", new object[] { });
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure in one source group is logged; that group was already
                                // removed from the list, so its events are left out of the result.
                                Tracer.LogException(ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                    }
                }
            }
            else
            {
                Tracer.Log("APIEventLogUtilities.GetFinalEventLogWrappers::Inside Else..", new object[] { });
                rslt.AddRange(lstEventLogWrappers);
            }

            Tracer.LogExit(new object[] { rslt.Count });
            return rslt;
        }

        #endregion

        /// <summary>
        /// These lists are shared by reference; methods above assign them to locals without
        /// copying, so any change to a list is seen by every caller.
        /// </summary>
        private static List<uint> lstDCLogonFailureEventsIDs = new List<uint> { 4771, 675 };

        /// <summary>
        /// Public, so code outside the class can read this list.
        /// </summary>
        public static List<uint> lstDCLockoutEventIDs = new List<uint> { 4740, 644 };

        /// <summary>
        /// Used only by UpdateMostRecentDCEvents for its batch reads.
        /// </summary>
        private static List<uint> lstDCPreAuthFailureEvents = new List<uint> { 4771, 4768, 675, 672 };

        /// <summary>
        /// Used for client machines, with FailureAudit, by the client readers and the source-host
        /// stage of the locked-user update.
        /// </summary>
        private static List<uint> lstClientEventIDs = new List<uint> { 4625, 529, 530, 531, 532, 533, 534, 535, 539 };

        //MAX_RECORD_BUFFER_SIZE struct record has approx 52 size
        private static uint MAX_RECORD_BUFFER_SIZE = 524287; //1024*1024/2 - 1;
        /// <summary>
        /// Shared by every thread running UpdateInformationForLockedUser; only its writer side is
        /// used, which serializes those updates.
        /// </summary>
        private static ReaderWriterLock rwlUpdateLockedAccounts = new ReaderWriterLock();

    }
}
