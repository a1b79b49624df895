/*
 * Works out why a domain account was locked out, starting from one failed-logon event. The failure
 * reason, logon type and calling process are parsed from the event text. The logon type is then
 * mapped to a lockout category, and for some categories the source host is queried for services,
 * scheduled tasks, mapped drives or processes that run as the account.
 * GetReasonFromSourceEventLogWrapper drives this through AnalyzeSourceHostUsingLogonType and
 * FormDisplayMessage, while the two nearest-time pickers choose one record among several
 * candidates. The WMI helpers share one connection pattern and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.DirectoryServices;
using System.ServiceProcess;
using System.Runtime.CompilerServices;
using System.Management;

using ElreVan.Utilities;
using ElreVan.ElreVanSystem.Configuration.Install;
using ElreVan.ElreVanSystem.Security;
using Microsoft.Win32.TaskScheduler;
using TaskScheduler;
using Microsoft.Win32;

namespace GalneTro
{
    /// <summary>
    /// Holds no fields and every member is static, so the methods can be called in any order and on
    /// any thread, limited only by what the remote calls allow.
    /// </summary>
    public class AnalyzerUtilities
    {
        /// <summary>
        /// Entry point: parses the event, analyses the source host when the logon type allows it,
        /// and returns the category. The out message is always the failure-reason text, a newline,
        /// then the formatted category text and its items. For a Service result with items "A" and
        /// "B" it ends with "Following Service(s) is/are running with this account:", a newline,
        /// "A,", a newline, "B.".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AccountLockoutReason GetReasonFromSourceEventLogWrapper(string domainName, EventLogWrapper sourceEventLogWrapper, out string reasonDisplayMessage)
        {
            Tracer.LogEntrace(domainName, sourceEventLogWrapper.EventID);

            // Stays NotFound when host analysis is skipped, so FormDisplayMessage adds nothing
            // after the newline except an empty string.
            AccountLockoutReason analysedReason = AccountLockoutReason.NotFound;
            reasonDisplayMessage = string.Empty;
            string userName = sourceEventLogWrapper.UserName;
            string sourceHostName = sourceEventLogWrapper.SourceHostName;
            LogonFailureReason logonFailureReason = LogonFailureReason.NotFound;
            // Analyse Logon Failure Reason
            logonFailureReason = EventLogHelper.GetLogonFailureReason(sourceEventLogWrapper.Message, sourceEventLogWrapper.EventID);
            Tracer.Log("User Name: " + userName);
            Tracer.Log("Log Failure Reason: " + logonFailureReason.ToString());

            // Replaced by the out list only when host analysis runs. Otherwise it stays empty, so
            // no items are appended to the message.
            List<string> reasonList = new List<string>();

            // Get Logon Type
            int logonType = EventLogHelper.GetLogonTypeFromSourceEventLogWrapper(sourceEventLogWrapper.Message, sourceEventLogWrapper.EventID);
            Tracer.Log("Logon type: " + logonType.ToString());

            // Logon Type 2 or greater allows analysing the source host for the reason of the lockout
            if (2 <= logonType)
            {
                Tracer.Log("Attempting to analyze reason");

                // The process name matters only for logon type 2, where it selects between Logon,
                // Scheduler and Service.
                string processName = EventLogHelper.GetProcessNameFromClientEventLogWrapper(sourceEventLogWrapper.Message, sourceEventLogWrapper.EventID);
                analysedReason = AnalyzeSourceHostUsingLogonType(domainName, sourceHostName, userName, logonType, processName, out reasonList);
                Tracer.Log("AccountLockoutReason: " + analysedReason.ToString());
            }
            // reasonDisplayMessage is still empty here, so this line sets it to the failure-reason
            // text. The lookup needs an entry for every value GetLogonFailureReason can return,
            // NotFound included.
            reasonDisplayMessage = reasonDisplayMessage + AccountLockoutAnalyzerCommon.dictLogonFailureMessage[logonFailureReason];
            reasonDisplayMessage = reasonDisplayMessage + Environment.NewLine + FormDisplayMessage(analysedReason, reasonList);
            Tracer.Log(reasonDisplayMessage);

            Tracer.LogExit(analysedReason);
            return analysedReason;
        }

        /// <summary>
        /// Returns the entry whose FailureTime is nearest the given time, whether earlier or later.
        /// A single entry is returned without looking at its time, and an empty list returns null,
        /// so callers must handle null. On equal distances the first entry in list order is kept,
        /// because the comparison is strict.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LockoutReasonTable GetClientReasonInformationForGivenTime(List<LockoutReasonTable> lstClinetReasonInformation, DateTime dcPreAuthenticationMsgTimeGenerated)
        {
            Tracer.LogEntrace(lstClinetReasonInformation.Count, dcPreAuthenticationMsgTimeGenerated);

            LockoutReasonTable lockoutReasonTableOut = null;
            // Starting at positive infinity makes sure the first entry in the loop always becomes
            // the current best.
            double minTotalMilliseconds = Double.PositiveInfinity;

            if (1 == lstClinetReasonInformation.Count)
            {
                lockoutReasonTableOut = lstClinetReasonInformation[0];
            }
            else if (1 < lstClinetReasonInformation.Count)
            {
                double totalMilliseconds;
                string totalMillisecondsString;

                // Calculating Minimum timestamp difference by subsracting given Datetime with sourceEventLogWrapper1 timestamp
                foreach (LockoutReasonTable lockoutReasonTable in lstClinetReasonInformation)
                {
                    // Example: given 10:00:00, an entry at 09:59:58 gives 2000 and an entry at
                    // 10:00:01 gives -1000. Once the sign is removed, the second entry wins with
                    // 1000.
                    totalMilliseconds = (dcPreAuthenticationMsgTimeGenerated - lockoutReasonTable.FailureTime).TotalMilliseconds;
                    totalMillisecondsString = totalMilliseconds.ToString();
                    // Dropping the minus sign from the text and parsing it back gives the size of
                    // the difference, so earlier and later records compete on the same scale.
                    if (totalMillisecondsString.Contains("-"))
                    {
                        totalMillisecondsString = totalMillisecondsString.Replace("-", string.Empty);
                    }
                    totalMilliseconds = double.Parse(totalMillisecondsString);

                    if (minTotalMilliseconds > totalMilliseconds)
                    {
                        minTotalMilliseconds = totalMilliseconds;
                        lockoutReasonTableOut = lockoutReasonTable;
                    }
                }
            }
            else
            {
                // Reached only for an empty list. The null result tells the caller that no
                // snapshot exists.
                Tracer.LogExit("Snapshot is not available in LockoutClientReasonTable");
                return lockoutReasonTableOut;
            }
            Tracer.LogExit();
            return lockoutReasonTableOut;
        }

        /// <summary>
        /// Same nearest-time selection as GetClientReasonInformationForGivenTime, measured against
        /// each wrapper's TimeGenerated. It returns null for an empty list and the only element for
        /// a one-element list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventLogWrapper GetCloseSoureceEventLogWrapperForThisTime(List<EventLogWrapper> lstSourceEventLogWrappers, DateTime dcPreAuthenticationMsgTimeGenerated)
        {
            Tracer.LogEntrace(lstSourceEventLogWrappers.Count, dcPreAuthenticationMsgTimeGenerated);

            EventLogWrapper eventLogWrapperOut = null;
            double minTotalMilliseconds = Double.PositiveInfinity;

            if (1 == lstSourceEventLogWrappers.Count)
            {
                eventLogWrapperOut = lstSourceEventLogWrappers[0];
            }
            else if (1 < lstSourceEventLogWrappers.Count)
            {
                double totalMilliseconds;
                string totalMillisecondsString;

                // Calculating Minimum timestamp difference by subsracting given Datetime with sourceEventLogWrapper1 timestamp
                foreach (EventLogWrapper sourceEventLogWrapper in lstSourceEventLogWrappers)
                {
                    totalMilliseconds = (dcPreAuthenticationMsgTimeGenerated - sourceEventLogWrapper.TimeGenerated).TotalMilliseconds;
                    totalMillisecondsString = totalMilliseconds.ToString();
                    if (totalMillisecondsString.Contains("-"))
                    {
                        totalMillisecondsString = totalMillisecondsString.Replace("-", string.Empty);
                    }
                    totalMilliseconds = double.Parse(totalMillisecondsString);

                    if (minTotalMilliseconds > totalMilliseconds)
                    {
                        minTotalMilliseconds = totalMilliseconds;
                        eventLogWrapperOut = sourceEventLogWrapper;
                    }
                }
            }
            else
            {
                Tracer.LogExit("Snapshot is not available in LockoutSourceReasonTable");
                return eventLogWrapperOut;
            }
            Tracer.LogExit();
            return eventLogWrapperOut;
        }
        

        #region Private Functions

        #region Functions for Scheduler Analysis

        /// <summary>
        /// Lists every service on the target and reads each service's logon account through
        /// WindowsServiceHelper. A service counts as a match only by the two string rules below.
        /// Accounts that contain neither a backslash nor "@", such as built-in accounts, never
        /// match. There is no try block, so an unreachable host or a failed lookup throws to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetServiceWithThisAccountInServer(string targetHostName, string userSamAccountName, DirectoryEntry domainEntry)
        {
            Tracer.LogEntrace(userSamAccountName, targetHostName);
            List<string> reasonList = new List<string>();

            ServiceController[] scServices = ServiceController.GetServices(targetHostName);
            string userPrincipalName = QuaberioADUtilities.GetUserPrincipalNameFromUserName(domainEntry, userSamAccountName);
            foreach (ServiceController scTemp in scServices)
            {
                string serviceName = scTemp.ServiceName;
                // Get 'Log On As' for this Service
                WindowsServiceHelper.ServiceInfo info = WindowsServiceHelper.GetServiceInfo(targetHostName, serviceName);
                string logOnAs = info.startName;
                // A backslash-qualified start name is compared whole, ignoring case, with the
                // value returned by GetUserPrincipalNameFromUserName.
                if (logOnAs.Contains("\\"))
                {
                    if (logOnAs.Equals(userPrincipalName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        reasonList.Add(scTemp.DisplayName);
                    }
                }
                else if (logOnAs.Contains("@"))
                {
                    // Keeps only the text before the first "@". For example, "a@b" becomes "a",
                    // which is then compared with userSamAccountName.
                    logOnAs = logOnAs.Remove(logOnAs.IndexOf("@"));
                    if (logOnAs.Equals(userSamAccountName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        reasonList.Add(scTemp.DisplayName);
                    }
                }
            }
            Tracer.LogExit(reasonList.Count);
            return reasonList;
        }

        /// <summary>
        /// Chooses the task API from the OS type that HostUtilities reports. XP and Server 2003 use
        /// the legacy ScheduledTasks interface over a UNC path, and Vista, 7 and Server 2008 use
        /// TaskService. Any other OS type returns an empty list without touching the host. Matches
        /// are task names whose account, without a domain prefix, equals userName ignoring case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetSchedulersForThisUser(string targetHostName, ScopeDetails scopeDetails, string userName)
        {
            Tracer.LogEntrace(userName, targetHostName);
            List<string> reasonList = new List<string>();

            // targetHostName is passed by ref, so the name this call leaves in it is the one used
            // by both scheduler branches.
            OSType targetHostOsType = HostUtilities.GetHostOsType(scopeDetails, ref targetHostName);

            Tracer.Log("OS Type: " + targetHostOsType);

            if (targetHostOsType == OSType.WindowsXP || targetHostOsType == OSType.Server2003)
            {
                #region Taskschedular for XP and Windows2003
                TaskScheduler.ScheduledTasks scObj = new TaskScheduler.ScheduledTasks(@"\\" + targetHostName);
                string[] taskNames = scObj.GetTaskNames();
                foreach (string taskName in taskNames)
                {
                    Tracer.Log("Task Name: " + taskName);

                    TaskScheduler.Task atTasks = scObj.OpenTask(taskName);
                    string accountName = atTasks.AccountName;

                    Tracer.Log("Account Name: " + accountName);

                    if (accountName.Contains(@"\"))
                    {
                        // Keeps the part after the backslash, so "DOMAIN\name" becomes "name"
                        // before the comparison.
                        accountName = atTasks.AccountName.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries)[1];
                    }
                    if (string.Compare(accountName, userName, true) == 0)
                    {
                        Tracer.Log("User name matches ");
                        if (!reasonList.Contains(accountName))
                        {
                            reasonList.Add(atTasks.Name);
                            Tracer.Log("Added to Reason List: " + atTasks.Name);
                        }
                    }
                    atTasks.Close();
                }
                scObj.Dispose();
                #endregion
            }
            else if (targetHostOsType == OSType.Windows7 || targetHostOsType == OSType.WindowsVista || targetHostOsType == OSType.Server2008)
            {
                #region Scheduler for Windows Vista, Windows2008 & Win7
                // Only tasks directly in the root folder are visited. Tasks in subfolders are not
                // examined.
                TaskService ts = new TaskService(targetHostName);
                TaskFolder tf = ts.RootFolder;
                Console.WriteLine("Number of tasks in the root folder: {0}", tf.Tasks.Count);
                foreach (Microsoft.Win32.TaskScheduler.Task t in tf.Tasks)
                {
                    string accountName = t.Definition.Principal.UserId as String;

                    Tracer.Log("Account Name: " + accountName);

                    if (accountName != null && accountName.Contains("\\"))
                    {
                        // Same domain stripping as the legacy branch, applied to the principal's
                        // UserId.
                        accountName = t.Definition.Principal.UserId.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries)[1];
                    }
                    if (string.Compare(accountName, userName, true) == 0)
                    {
                        Tracer.Log("User name matches ");
                        if (!reasonList.Contains(accountName))
                        {
                            reasonList.Add(t.Name);
                            Tracer.Log("Added to Reason List: " + t.Name);
                        }
                    }
                }
                ts.Dispose();
                #endregion
            }
            Tracer.LogExit(reasonList.Count);
            return reasonList;
        }
        #endregion

        #region Functions for Network Share Analysis

        /// <summary>
        /// Opens HKEY_USERS on the target through the remote registry. In that hive each subkey is
        /// one loaded user profile, and its Network subkey holds one subkey per mapped drive. A
        /// drive matches when the identity behind it resolves to the same value as the analysed
        /// user through GetUserSid. Registry errors are not caught and reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetMappedNetworkDrivesWithThisAccount(string targetHostName, string userName, DirectoryEntry domainEntry)
        {
            Tracer.LogEntrace(userName, targetHostName);
            List<string> reasonList = new List<string>();

            RegistryKey key = RegistryKey.OpenRemoteBaseKey(RegistryHive.Users, targetHostName);
            foreach (string keyName in key.GetSubKeyNames())
            {
                RegistryKey subkey = key.OpenSubKey(keyName);
                // Profiles without a Network subkey have no persistent mapped drives and are
                // skipped.
                RegistryKey networkKey = subkey.OpenSubKey("Network");
                if (networkKey != null)
                {
                    foreach (string mappedDriveKey in networkKey.GetSubKeyNames())
                    {
                        RegistryKey netDriveKey = networkKey.OpenSubKey(mappedDriveKey);
                        if (netDriveKey != null)
                        {
                            string userSid = netDriveKey.GetValue("UserName").ToString();

                            string usernameInMapped = string.Empty;
                            // Depends only on userName, so it gives the same value for every
                            // drive. It is the value each drive's identity is compared with.
                            string currentUserSid = QuaberioADUtilities.GetUserSid(domainEntry, userName);
                            // An empty UserName value falls back to the profile's key name, which
                            // in HKEY_USERS is that profile's SID string. A non-empty value is
                            // passed through GetUserSid first.
                            if (string.IsNullOrEmpty(userSid))
                                usernameInMapped = keyName;
                            else
                                usernameInMapped = QuaberioADUtilities.GetUserSid(domainEntry, userSid);

                            if (currentUserSid.Equals(usernameInMapped, StringComparison.InvariantCultureIgnoreCase))
                                reasonList.Add("Network Drive Mapped in System: " + mappedDriveKey + " RemotePath- " + userName + " RemoteName- " + netDriveKey.GetValue("RemoteName").ToString());
                            netDriveKey.Close();
                        }
                    }
                    networkKey.Close();
                }
                subkey.Close();
            }
            key.Close();
            Tracer.LogExit(reasonList.Count);
            return reasonList;
        }
        #endregion

        #region Common to Service and Network Share Functions

        /// <summary>
        /// Runs a WMI query for Win32_Service on the target and collects the display name of every
        /// service whose StartName names userName, in the "DOMAIN\name", "name@domain" or plain
        /// form, compared without regard to case. Any exception is traced and the list built so far
        /// is returned, so a failure looks the same as finding nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetServicesForThisUserUsingWMI(string targetHostName, ScopeDetails scopeDetails, string userName)
        {
            Tracer.LogEntrace(targetHostName, userName);
            List<string> reasonList = new List<string>();
            string query = "SELECT * FROM Win32_Service";
            try
            {
                // WMI does not accept explicit credentials on a local connection. The local
                // computer name is compared with the resolved target to decide whether to send
                // credentials.
                string applicationHostName = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
                // Turns an IP address into a machine name so that the comparison with COMPUTERNAME
                // works when the event carried an address.
                targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName, scopeDetails.DomainName);

                ConnectionOptions connOption = new ConnectionOptions();
                connOption.Impersonation = ImpersonationLevel.Impersonate;

                if (!(applicationHostName.Equals(targetHostName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    string userPassword = string.Empty;
                    // A null scope password still sends the scope user name, paired with an empty
                    // password.
                    if (scopeDetails.Password != null)
                        userPassword = ElreVan.ElreVanSystem.Security.SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                    else
                        Tracer.Log("scope credentials are empty");
                    connOption.Username = scopeDetails.UserName;
                    connOption.Password = userPassword;

                }
                else
                {
                    Tracer.Log("Application Host Name and Target Host Name are same so skipping passing username and password");
                }
                ManagementScope ms = new ManagementScope(@"\\" + targetHostName + @"\root\cimv2", connOption);
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, new ObjectQuery(query));
                ManagementObjectCollection collection = searcher.Get();
                foreach (ManagementObject service in collection)
                {
                    string logOnAs = service["StartName"].ToString();
                    if (logOnAs.Substring(logOnAs.IndexOf('\\') + 1).Split('@')[0].Equals(userName, StringComparison.InvariantCultureIgnoreCase))
                        reasonList.Add(service["DisplayName"].ToString());
                }
                collection.Dispose();
                searcher.Dispose();
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
            }
            Tracer.LogExit(reasonList.Count);
            return reasonList;
        }

        /// <summary>
        /// Walks the same HKEY_USERS\&lt;profile&gt;\Network\&lt;drive&gt; keys as
        /// GetMappedNetworkDrivesWithThisAccount, but through the WMI StdRegProv class in
        /// root\default rather than the remote registry API. It applies the same identity match and
        /// reads RemoteName only for matching drives. Any exception ends the whole walk, and only
        /// entries found before it are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetMappedDrivesForThisUserUsingWMI(string targetHostName, ScopeDetails scopeDetails, string userName, DirectoryEntry domainEntry)
        {
            List<string> reasonList = new List<string>();
            try
            {
                string applicationHostName = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
                targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName, scopeDetails.DomainName);

                ConnectionOptions connOption = new ConnectionOptions();
                connOption.Impersonation = ImpersonationLevel.Impersonate;

                if (!(applicationHostName.Equals(targetHostName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    string userPassword = string.Empty;
                    if (scopeDetails.Password != null)
                        userPassword = ElreVan.ElreVanSystem.Security.SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                    else
                        Tracer.Log("scope credentials are empty");
                    connOption.Username = scopeDetails.UserName;
                    connOption.Password = userPassword;
                }
                else
                {
                    Tracer.Log("Application Host Name and Target Host Name are same so skipping passing username and password");
                }
                ManagementScope ms = new ManagementScope(@"\\" + targetHostName + @"\root\default", connOption);
                ManagementClass registry = new ManagementClass(ms, new ManagementPath("StdRegProv"), new ObjectGetOptions());
                ManagementBaseObject inParams = null;
                // Each InvokeMethod call gets a fresh parameter object from GetMethodParameters,
                // with the hive and the path of the key to list.
                inParams = registry.GetMethodParameters("EnumKey");
                inParams["hDefKey"] = baseKey.HKEY_USERS;
                inParams["sSubKeyName"] = "";
                ManagementBaseObject outParams = registry.InvokeMethod("EnumKey", inParams, null);
                // An empty sub-key name lists the top level of HKEY_USERS, which gives one name
                // per loaded profile.
                string[] subKeys = (string[])outParams.Properties["sNames"].Value;
                foreach (string users in subKeys)
                {
                    inParams = registry.GetMethodParameters("EnumKey");
                    inParams["hDefKey"] = baseKey.HKEY_USERS;
                    inParams["sSubKeyName"] = users;
                    outParams = registry.InvokeMethod("EnumKey", inParams, null);
                    string[] networkKeys = (string[])outParams.Properties["sNames"].Value;
                    // EnumKey leaves sNames null for a key with no subkeys, so profiles with
                    // nothing below them are skipped here.
                    if (networkKeys != null)
                    {
                        foreach (string network in networkKeys)
                        {
                            // Only the child named NETWORK, matched ignoring case, is walked
                            // further. Other children of the profile are ignored.
                            if (network.Equals("NETWORK", StringComparison.InvariantCultureIgnoreCase))
                            {
                                inParams = registry.GetMethodParameters("EnumKey");
                                inParams["hDefKey"] = baseKey.HKEY_USERS;
                                inParams["sSubKeyName"] = users + @"\" + network;
                                outParams = registry.InvokeMethod("EnumKey", inParams, null);
                                string[] mappedkeys = (string[])outParams.Properties["sNames"].Value;
                                if (mappedkeys != null)
                                {
                                    foreach (string mappeData in mappedkeys)
                                    {
                                        inParams = registry.GetMethodParameters("GetStringValue");
                                        inParams["hDefKey"] = baseKey.HKEY_USERS;
                                        inParams["sSubKeyName"] = users + @"\" + network + @"\" + mappeData;
                                        inParams["sValueName"] = "UserName";
                                        outParams = registry.InvokeMethod("GetStringValue", inParams, null);
                                        string mappedUserSid = outParams.Properties["sValue"].Value.ToString();

                                        string usernameInMapped = string.Empty;
                                        string currentUserSid = QuaberioADUtilities.GetUserSid(domainEntry, userName);
                                        // Same fallback as the registry version: an empty UserName
                                        // uses the profile's key name, and a non-empty value is
                                        // resolved through GetUserSid.
                                        if (string.IsNullOrEmpty(mappedUserSid))
                                            usernameInMapped = users;
                                        else
                                            usernameInMapped = QuaberioADUtilities.GetUserSid(domainEntry, mappedUserSid);

                                        if (currentUserSid.Equals(usernameInMapped, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // RemoteName is read only after a match, which saves
                                            // one WMI round trip for every drive that does not
                                            // match.
                                            inParams = registry.GetMethodParameters("GetStringValue");
                                            inParams["hDefKey"] = baseKey.HKEY_USERS;
                                            inParams["sSubKeyName"] = users + @"\" + network + @"\" + mappeData;
                                            inParams["sValueName"] = "RemoteName";
                                            outParams = registry.InvokeMethod("GetStringValue", inParams, null);
                                            string remoteName = outParams.Properties["sValue"].Value.ToString();
                                            reasonList.Add("Network Drive Mapped in System: " + mappeData + " RemotePath- " + userName + " RemoteName- " + remoteName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        Tracer.Log("networkKeys is null");
                }
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
            }
            Tracer.LogExit(reasonList.Count);
            return reasonList;
        }
        #endregion

        #region Functions for Unknown Analysis
        /// <summary>
        /// Lists every process on the target through WMI and asks each process for its owner. The
        /// command line of every process owned by the analysed user is collected, compared by user
        /// part only, without the domain and ignoring case. Exceptions are traced and the partial
        /// list is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetProcessForThisUserUsingWMI(string targetHostName, ScopeDetails scopeDetails, string userNameToBeAnalyze)
        {
            List<string> reasonList = new List<string>();
            try
            {
                string applicationHostName = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
                targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName, scopeDetails.DomainName);

                ConnectionOptions connOption = new ConnectionOptions();
                connOption.Impersonation = ImpersonationLevel.Impersonate;

                if (!(applicationHostName.Equals(targetHostName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    string userPassword = string.Empty;
                    if (scopeDetails.Password != null)
                        userPassword = ElreVan.ElreVanSystem.Security.SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                    else
                        Tracer.Log("scope credentials are empty");
                    connOption.Username = scopeDetails.UserName;
                    connOption.Password = userPassword;
                }
                else
                {
                    Tracer.Log("Application Host Name and Target Host Name are same so skipping passing username and password");
                }

                ManagementScope scope = new ManagementScope(@"\\" + targetHostName + @"\root\cimv2", connOption);
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Process");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    string name = (string)queryObj["Name"];
                    // GetOwner returns its User and Domain output parameters by writing them into
                    // this two-element array. After the call, index 0 holds the owner's user name.
                    string[] argList = new string[] { string.Empty, string.Empty };
                    int returnVal = Convert.ToInt32(queryObj.InvokeMethod("GetOwner", argList));
                    if (!(string.IsNullOrEmpty(argList[0])) && argList[0].Equals(userNameToBeAnalyze, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The reported item is the full command line rather than the image name.
                        // WMI can return null here when the command line cannot be read.
                        name = (string)queryObj["CommandLine"];
                        reasonList.Add(name);
                    }

                }
            }
            catch (Exception e)
            {
                Tracer.LogException(e);
            }
            Tracer.LogExit(reasonList.Count);
            return reasonList;
        }
        #endregion

        /// <summary>
        /// Builds the category text, then appends the list items. Items are separated by a comma
        /// and a newline, and the last one ends with a period. The NetworkShare, Scheduler and
        /// Service headers end with a newline only when there are items. Reasons without a case in
        /// the switch, and NotFound, produce an empty header, though any items are still appended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FormDisplayMessage(AccountLockoutReason reason, List<string> reasonList)
        {
            Tracer.LogEntrace(reason.ToString(), reasonList.Count);

            string returnMessage = string.Empty;
            switch (reason)
            {
                case AccountLockoutReason.Logon:
                    returnMessage = " User is logged-in/Login attempted in server using the account.";
                    break;
                case AccountLockoutReason.NetworkShare:
                    returnMessage = " Network Share";
                    // If the reason list count is greater than 0, we found the share in server
                    if (0 < reasonList.Count)
                    {
                        returnMessage = returnMessage + " - Network Drive is mapped for the account in following Share name:" + Environment.NewLine;
                    }
                    break;
                case AccountLockoutReason.Scheduler:
                    returnMessage = " Following Scheduler(s) is/are running with this account:";
                    // If the reason list count is greater than 0, we found the schedular in server
                    if (0 < reasonList.Count)
                    {
                        returnMessage = returnMessage + Environment.NewLine;
                    }
                    break;
                case AccountLockoutReason.Service:
                    returnMessage = " Following Service(s) is/are running with this account:";
                    // If the reason list count is greater than 0, we found the Service in server
                    if (0 < reasonList.Count)
                    {
                        returnMessage = returnMessage + Environment.NewLine;
                    }
                    break;
                case AccountLockoutReason.Unlock:
                    returnMessage = " Logon Type 7 Occurred. This normally occurs when the user does a manual unlock.";
                    break;
                case AccountLockoutReason.NetworkClearContext:
                    returnMessage = " " + "Network, Clear Context " + "-" + " Logon Type 8 Occurred (Operator: Cleartext Origin: Cleartext).";
                    break;
                case AccountLockoutReason.NewCredentials:
                    returnMessage = " " + "New Credentials " + "-" + " " +
                                                    " Scenario 1: User attempted to access another system (Ex: Running RUNAS Command) using the account " +
                                                    " Scenario 2: Task being run under a specific user account ";
                    break;
                case AccountLockoutReason.RemoteInteractive:
                    returnMessage = " " + "Remote Interactive " + "-" + " Logon Type 10 Occurred. This normally occurs through Terminal Services or Remote Desktop Connection.";
                    break;
                case AccountLockoutReason.CachedInteractive:
                    returnMessage = " " + "Cached Interactive " + "-" + " Logon Type 11 Occurred. This normally occurs through using cached credentials.";
                    break;
                case AccountLockoutReason.NotFound:
                    returnMessage = string.Empty;
                    break;
            }

            Tracer.Log("reasonMessage: " + returnMessage);

            // Example: items "A" and "B" append "A,", a newline, then "B.". An empty list appends
            // nothing.
            for (int index = 0; index < reasonList.Count; index++)
            {
                if (index == reasonList.Count - 1)
                    returnMessage = returnMessage + reasonList[index] + ".";
                else
                    returnMessage = returnMessage + reasonList[index] + "," + Environment.NewLine;
            }

            Tracer.LogExit(returnMessage);
            return returnMessage;
        }

        /// <summary>
        /// Maps the logon type to a lockout category. Only type 2 with an svchost.exe or
        /// services.exe process queries the host. Types 3, 4 and 5 set a category but leave the
        /// list empty, so the message shows only its header. lstReasons is always non-null on
        /// return. Exceptions from GetSchedulersForThisUser are not caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AccountLockoutReason AnalyzeSourceHostUsingLogonType(string domainName, string targetHostName, string userName, int logonType, string initiatedProcessName, out List<string> lstReasons)
        {
            Tracer.LogEntrace(userName, targetHostName, logonType);

            AccountLockoutReason AccountLockoutReason = AccountLockoutReason.NotFound;
            lstReasons = new List<string>();
            // Supplies the credentials and domain used by the scheduler and WMI lookups. It is
            // loaded on every call, even when no lookup follows.
            ScopeDetails scopeDetailsFromDomainName = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);

            switch (logonType)
            {
                // If logon type is 2, then the actual reason will be Logon/Scheduler/Service
                case 2:
                    // Without braces, this if governs the whole chain below it. An empty or null
                    // process name leaves type 2 as NotFound. The tests are substring checks taken
                    // in order, so a full path matches and the first name found wins.
                    if (!string.IsNullOrEmpty(initiatedProcessName))
                        if (initiatedProcessName.Contains("winlogon.exe"))
                            AccountLockoutReason = AccountLockoutReason.Logon;
                        else if (initiatedProcessName.Contains("svchost.exe"))
                        {
                            AccountLockoutReason = AccountLockoutReason.Scheduler;
                            // The scheduler lookup picks its task API from the OS type reported
                            // for the host.
                            lstReasons = GetSchedulersForThisUser(targetHostName, scopeDetailsFromDomainName, userName);
                        }
                        else if (initiatedProcessName.Contains("services.exe"))
                        {
                            AccountLockoutReason = AccountLockoutReason.Service;
                            // The service lookup runs through WMI, so on failure it returns an
                            // empty or partial list instead of throwing.
                            lstReasons = GetServicesForThisUserUsingWMI(targetHostName, scopeDetailsFromDomainName, userName);
                        }
                        else if (initiatedProcessName.Contains("sass.exe"))
                            AccountLockoutReason = AccountLockoutReason.Logon; //Kerberos/NTLM Username and password validation - http://support.microsoft.com/kb/299075
                        else
                            AccountLockoutReason = AccountLockoutReason.Logon; //Same behaviour as sass.exe (Kerberos/NTLM Username and password validation)
                    break;
                case 3:
                    AccountLockoutReason = AccountLockoutReason.NetworkShare; //"Network/Batch"
                    break;
                case 4:
                    AccountLockoutReason = AccountLockoutReason.Scheduler; //"Network/Scheduler Batch"
                    break;
                case 5:
                    AccountLockoutReason = AccountLockoutReason.Service; //"Network/Service"
                    break;
                case 7:
                    AccountLockoutReason = AccountLockoutReason.Unlock; //"Logon Type 7 Occurred. This normally occurs when the user does a manual unlock."
                    break;
                case 8:
                    AccountLockoutReason = AccountLockoutReason.NetworkClearContext; //"Network/ Clear Context Logon Type 8 Occurred (Operator: Cleartext Origin: Cleartext)."
                    break;
                case 9:
                    AccountLockoutReason = AccountLockoutReason.NewCredentials; //"New Credentials. Query Process Information to find out who is using the RUNAS command. Refer to http://download.microsoft.com/download/9/5/E/95EF66AF-9026-4BB0-A41D-A4F81802D92C/W2000_Troubleshooting_NTLM.doc"
                    break;
                case 10:
                    AccountLockoutReason = AccountLockoutReason.RemoteInteractive; //"Logon Type 10 Occurred. This normally occurs through Terminal Services or Remote Desktop Connection."
                    break;
                case 11:
                    AccountLockoutReason = AccountLockoutReason.CachedInteractive; //"Logon Type 11 Occurred. This normally occurs through using cached credentials."
                    break;
                // Types not listed above, such as 6, and values above 11 end as NotFound with an
                // empty list.
                default:
                    //Should never happen
                    AccountLockoutReason = AccountLockoutReason.NotFound; //Logon type not found
                    break;
            }
            Tracer.LogExit(AccountLockoutReason, lstReasons.Count);
            return AccountLockoutReason;
        }
        #endregion
    }
}
