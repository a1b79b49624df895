/*
 * Exposes the service's operations to clients as a single object that is called by reference
 * across application-domain or remoting boundaries, since it derives from MarshalByRefObject and
 * implements the analyzer interface. Most methods are thin pass-throughs to static helpers for
 * scope configuration, permissions, logon-failure and lockout analysis, history, domain
 * controllers, mail, general settings, directory browsing, licensing and the error log, usually
 * wrapped in Tracer entry and exit calls. Several wrappers catch exceptions, log them and return
 * an empty table, an empty dictionary, a default object or false, so callers see a failure only
 * through the return value or a message out-parameter. The class keeps no fields, so its methods
 * can be called in any order. IsAuthenticatedAdmin reads the registered license through
 * GetRegisteredLicense, so its outcome depends on what license and added admins are stored.
 */
using System;
using System.Collections.Generic;
using ElreVanAccountLockoutAnalyzerInterface;
using GalneTro;
using System.Data;
using ElreVan.Utilities;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.DirectoryServices.ActiveDirectory;
using System.Runtime.CompilerServices;
using System.DirectoryServices;
using System.Text;

namespace AccountLockoutNotifier
{
    /// <summary>
    /// Has no instance state. Every public method works only from its arguments and from the static
    /// helpers it calls, so one remote instance can serve any sequence of calls.
    /// </summary>
    public class EventAnalyzer : MarshalByRefObject, IEventAnalyzerInterface
    {        
        /// <summary>
        /// NoInlining, used on every public method here, stops the JIT from folding the method into
        /// its caller. Each call therefore keeps its own stack frame in traces and stack
        /// inspection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]                
        public bool CheckServiceStatus()
        {                        
            // Works as a liveness probe: reaching this point means the remote object answered. The
            // result is therefore always true, and a broken connection shows up as an exception on
            // the client side instead.
            Tracer.LogEntrace(Strings.Service_status_check_started);                                               
            Tracer.LogExit(true.ToString());
            return true;            
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetInstalledMachineName()
        {
            Tracer.LogEntrace();
            // Reports the machine the service runs on, not the client's machine, because the
            // remote call executes in the service process.
            string machineName = EnvironmentInfo.GetInstalledMachineName();
            Tracer.LogExit(machineName);
            return  machineName ;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetInstalledDomainName()
        {
            Tracer.LogEntrace();
            // The domain is resolved in the service process, so it is the host's domain and not
            // the caller's.
            string domainName = EnvironmentInfo.GetCurrentDomainName();
            Tracer.LogExit(domainName);
            return domainName;
        }

        /// <summary>
        /// No Use for this function in current version
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetInstalledMachinsFQDN()
        {            
            return string.Empty;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<string> GetListOfScopeDetailsAsString()
        {
           // Returns one string per configured scope. UpdateScopeDetails and
           // ScopeDetails.GetScopeDetails consume the same string form, so callers can round-trip
           // a scope through these methods.
           return ScopeConfiguration.GetAllScopeDetailAsListOfString() ;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetScopeDetailAsStringForThisDomain(string domainName)
        {
            return  ScopeConfiguration.GetScopeDetailAsStringForThisDomain(domainName);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool ScopeAuthentication(string scopeName,ref string serverName, ref string userName, string password, out string errorMessage,out string domainDN)
        {
            errorMessage = string.Empty;
            domainDN = string.Empty;
            // A blank or whitespace-only user name falls back to the account the service runs as,
            // without its domain prefix. For example, "  " becomes the current user's bare name
            // before the check is built.
            if (userName.Trim() == string.Empty) userName = EnvironmentInfo.GetCurrentUserWithoutDomain();

            // The checker is built from the input values. The ref serverName and userName are then
            // overwritten by the out values of IsAuthenticatedScope, so the caller receives the
            // server and user the check actually resolved.
            CheckADAuthAndPermission authenticateCtrl = new CheckADAuthAndPermission(scopeName, serverName, userName, password);
            return authenticateCtrl.IsAuthenticatedScope(out errorMessage, out userName, out serverName, out domainDN);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void UpdateScopeDetails(string scopeDetailAsString)
        {
            ScopeConfiguration.UpdateScopeDetails(scopeDetailAsString);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GetRootDCPermissionAccessList(string scopeDetailAsString,out bool isPrivilegeRequired)
        {
            // The scope string is parsed back into a ScopeDetails object. It must be in the same
            // format that GetListOfScopeDetailsAsString and GetScopeDetailAsStringForThisDomain
            // produce.
            ScopeDetails scopedetail= ScopeDetails.GetScopeDetails(scopeDetailAsString);
            // isPrivilegeRequired is set by PermissionUtil alongside the table. Callers can use it
            // to decide whether to follow up with SetAPIEventLogAccessPermission and administrator
            // credentials.
            return PermissionUtil.GetRootDCPermissionAccessList(scopedetail , out isPrivilegeRequired);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool SetAPIEventLogAccessPermission(string scopeDetailAsString, string adminName, string adminPassword, out string message)
        {
            ScopeDetails scopedetail= ScopeDetails.GetScopeDetails(scopeDetailAsString);
            // The administrator credentials are handed straight to PermissionUtil. This method
            // neither validates them nor catches its exceptions.
            return PermissionUtil.SetAPIEventLogAccessPermission(scopedetail, adminName, adminPassword, out message);
        }

        /// <summary>
        /// Get Logon Failures For validation and resource access
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GetPreAuthenticationLogonFailures(string domainName, DateTime fromLocalTime, DateTime toLocalTime, out string message)
        {            
            return ElreVanLogonFailureAnalyzer.GetPreAuthenticationLogonFailures(domainName, fromLocalTime, toLocalTime, out message);
        }

        /// <summary>
        /// Get reason for logon failure using 4771 event for requested row item
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetReasonForPreAuthenticationFailure(string domainName, long rowID, out string message)
        {
            // rowID refers to a row returned by GetPreAuthenticationLogonFailures for the same
            // domain, so that call has to come first.
            return ElreVanLogonFailureAnalyzer.GetReasonForRequestedFailure(domainName, rowID, out message);
        }        

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Dictionary<DateTime, int> GetLogonFailuresCountWithDate(string domainName, DateTime from, DateTime to)
        {
            // Unlike the other count and table getters, this one has no try/catch, so database
            // exceptions reach the caller.
            return EventLogDBUtilities.GetLogonFailuresCountWithDate(domainName, from, to);
        }

        

        /// <summary>
        /// To get locked list items
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GetLockedLockedAccountsTable(string domainName,out string message)
        {
            Tracer.LogEntrace(domainName);
            
            message = string.Empty;
            // Starts as an empty table so the Rows.Count trace and the return still work when the
            // analyzer throws before assigning.
            DataTable dt = new DataTable();
            try
            {
                dt = ElreVanAccountLockoutAnalyzer.GetCurrentlyLockedOutUsersDetailAsTable(domainName,out message);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);                
                // On failure the caller gets an empty table plus the exception text in message,
                // instead of an exception.
                message = ex.Message;
            }

            Tracer.LogExit(dt.Rows.Count, message);
            return dt;           
        }       

        /// <summary>
        /// To get detail info about the selected locked item 
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<LogonFailureDetail> GetInformationForLockedUser(string domainName, long lockedItemID, out string message, out PossibleLockoutSources possibleLockoutSources,out List<string> lstComputers)
        {
            Tracer.LogEntrace(domainName, lockedItemID);                              
            // Exit is traced before the lookup runs, so the trace does not cover the analyzer
            // call. Any exception from it reaches the caller uncaught.
            Tracer.LogExit();
            // lockedItemID identifies a row from GetLockedLockedAccountsTable. The out lists name
            // the sources and computers the analyzer links to that lockout.
            return ElreVanAccountLockoutAnalyzer.GetInformationForLockedUser(domainName, lockedItemID, out message, out possibleLockoutSources,out lstComputers);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<LogonFailureDetail> GetInformationForLockedUserInThisMachine(string domainName, long lockedItemID, string targetHostName, out string message, out PossibleLockoutSources possibleLockoutSources)
        {
            Tracer.LogEntrace(domainName, lockedItemID, targetHostName);     
            Tracer.LogExit();
            // Narrows the GetInformationForLockedUser lookup to a single host, targetHostName. Its
            // trace timing and exception behaviour are the same.
            return ElreVanAccountLockoutAnalyzer.GetInformationForLockedUserInThisMachine(domainName, lockedItemID, targetHostName, out message, out possibleLockoutSources);
        }        

        /// <summary>
        /// To Unlock user account
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Dictionary<string,string> UnlockUsersAccount(string domainName, List<string> lstUsersToUnlock, out string message)
        {             
            Tracer.LogEntrace(domainName, lstUsersToUnlock.Count);

            message = string.Empty;
            // Empty by default, so a failed unlock returns a dictionary with Count 0 and the
            // exception text in message.
            Dictionary<string, string> dictUnlockUserMessage = new Dictionary<string, string>();
            try
            {
                // The dictionary maps each user to a per-user result message. One call can
                // therefore report partial success across the list.
                dictUnlockUserMessage = ElreVanAccountLockoutAnalyzer.UnlockListOfUsersAccount(domainName, lstUsersToUnlock, out message);                
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);                
                message = ex.Message;
            }
            Tracer.LogExit(dictUnlockUserMessage.Count, message);
            return dictUnlockUserMessage;                       
        }        

        /// <summary>
        /// To Get Account LockedOut History in the selected interval
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GettingAccountLockoutHistoryTable(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from, to);            
            DataTable dt = new DataTable();
            try
            {
                // On failure the exception is only logged. An empty table can mean either no
                // lockouts in the interval or a failed query, because no message is returned.
                dt = HistoryDataTable.GetAccountLockoutHistoryTable(domainName,from, to);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);                
            }
            Tracer.LogExit(dt.Rows.Count);
            return dt;
        }        

        /// <summary>
        /// To Get Account Unlocked History in the selected interval
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GettingAccountUnlockHistoryTable(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from , to);
            DataTable dt = new DataTable();
            try
            {
                // As with lockout history, failures are logged and an empty table is returned,
                // with no message to tell the two apart.
                dt = HistoryDataTable.GettingAccountUnlockHistoryTable(domainName, from, to);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);                
            }
            Tracer.LogExit(dt.Rows.Count);
            return dt;   
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Dictionary<DateTime, int> GetLockedAccountsCountsWithDates(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from,to);
            Dictionary<DateTime, int> dictDateCounts = new Dictionary<DateTime, int>();
            try
            {
                // Maps each date to the number of locked items, for charting. Failures leave the
                // dictionary empty.
                dictDateCounts =   AccountLockoutDBUtilities.GetLockedItemsWithDate(domainName, from, to);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit();
            return dictDateCounts; 
        }
       
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool SaveNotToUseDomainControllers(string domainName, List<string> lstNotToUseDcs, out string message)
        {
            Tracer.LogEntrace(domainName, lstNotToUseDcs.Count);
            message = string.Empty;
            bool isSaved = false;
            try
            {
                // Both flags are passed as false to UpdateDcSettingsInDb, which controls what that
                // helper updates alongside the excluded DC list.
                bool isSettingsDcSettingsDB = false;
                bool isSettingsEventLogSettingsDB = false;
                DomainControllersSettings.UpdateDcSettingsInDb(domainName, lstNotToUseDcs, isSettingsDcSettingsDB, isSettingsEventLogSettingsDB);
                // Runs only after the database update succeeds. If the update throws, the DCs stay
                // registered for AD change notification and the method returns false.
                ADChangeNotifier.UnregisteringDcFromADNotification(domainName, lstNotToUseDcs);
                isSaved = true;
            }
            catch (Exception ex)
            {
                // message is never filled on this path, so callers only see isSaved as false. The
                // exception detail goes to the trace alone.
                Tracer.LogException(ex);
            }
            Tracer.LogExit(isSaved, message);
            return isSaved;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<string> GetNotToUseDomainController(string domainName)
        {
            Tracer.LogEntrace(domainName);
            List<string> lstNotToUseDCs = DomainControllersSettings.GetNotToUseDomainController(domainName);
            Tracer.LogExit(lstNotToUseDCs);
            return lstNotToUseDCs;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool TestingDC(string domainName, string dcName, out string message)
        {
            Tracer.LogEntrace(domainName, dcName);
            message = string.Empty;
            bool success = false;
            try
            {
                success = DomainControllersSettings.TestingDC(domainName, dcName, out message);
            }
            catch (Exception ex)
            {
                success = false;
                // An exception becomes a false result whose message is the localized prefix, a
                // line break and the exception text. For example, it could read "Testing DC
                // fails", a new line, then "The server is not operational".
                message = Strings.Testing_DC_fails + Environment.NewLine + ex.Message;
            }
            Tracer.LogExit(success, message);
            return success;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<string> GetDomainControllersToUse(string domainName)
        {
            Tracer.LogEntrace(domainName);
            List<string> lstDCsToUse =  DomainControllersSettings.GetDomainControllersToUse(domainName);
            Tracer.LogExit(lstDCsToUse);
            return lstDCsToUse;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public MailServerData LoadMailServerSettingsData()
        {
            Tracer.LogEntrace();
            MailServerData mailServerData = MailServerSettings.LoadMaileServerSettingsDataFromDB();
            Tracer.LogExit();
            return mailServerData;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool SaveMaileServerSettingsData(MailServerData mailServerData, out string message)
        {
            Tracer.LogEntrace();
            // The save helper sets message itself. No exception handling is added here, so
            // database errors propagate.
            bool isSaved = MailServerSettings.SaveMaileServerSettingsDataInDB(mailServerData, out message);
            Tracer.LogExit(isSaved, message);
            return isSaved;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool TestMailServerSettings(MailServerData mailServerData, out string message)
        {
            Tracer.LogEntrace();
            message = string.Empty;
            // Resetting message first has no effect on the result, because the out argument is
            // reassigned by the helper.
            bool success = MailServerSettings.TestMailServerSettings(mailServerData, out message);
            Tracer.LogExit(success, message);
            return success;
        }        
            
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool SaveGeneralSettings(GeneralSettingsData generalSettingsData, out string message)
        {
            Tracer.LogEntrace();
            message = string.Empty;
            bool isSaved = false;
            try
            {                
                // Four fields on the incoming object are overwritten with values computed on the
                // service host before saving. Anything the client put in them is discarded, and
                // the host's OS type is always what gets stored.
                generalSettingsData.InstalledMachineOS =  EnvironmentInfo.InstalledMachineOSType.ToString();
                generalSettingsData.ServiceErrorMessage = GeneralSettingUtilities.GetServiceErrorMessage();
                generalSettingsData.MailBody = GeneralSettingUtilities.GetLockoutNotifyMailBody();
                generalSettingsData.MailNotificationSubject = GeneralSettingUtilities.GetLockoutMailNotifySubject();
                GeneralSettingUtilities.SaveGeneralSettings(generalSettingsData);
                isSaved = true;
            }
            catch (Exception ex)
            {
                // On an exception nothing reports the cause to the caller. message stays empty and
                // only isSaved becomes false.
                Tracer.LogException(ex);
            }
            
            Tracer.LogExit(isSaved, message);
            return isSaved;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public GeneralSettingsData LoadGeneralSettings()
        {
            Tracer.LogEntrace();
            // A default-constructed object is returned if loading throws, so callers never receive
            // null from this path.
            GeneralSettingsData generalSettingsData = new GeneralSettingsData();
            try
            {
                generalSettingsData = GeneralSettingUtilities.LoadGeneralSettings();                    
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }

            Tracer.LogExit();
            return generalSettingsData;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GetMailNotifyFailureTable(DateTime from, DateTime to)
        {
            Tracer.LogEntrace(from,to);
            DataTable dt = new DataTable();
            try
            {
                // Returns mail-notification failures recorded between from and to. Errors are
                // logged and yield an empty table.
                dt =  GeneralSettingUtilities.GetMailNotifyFailureTable(from, to);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }

            Tracer.LogExit(dt.Rows.Count);
            return dt;
        }        
       
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetRootScopeDetails()
        {
            Tracer.LogEntrace();
            string lstPopulateRootScopeDetails = ScopeData.GetRootScopeDetails();
            Tracer.LogExit(lstPopulateRootScopeDetails);
            return lstPopulateRootScopeDetails;
        }       

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetUserDetailsFromGuid(string userGuid)
        {
            Tracer.LogEntrace(userGuid);
            // userGuid is passed through unchanged. Its expected format is whatever ScopeData uses
            // to look users up.
            string userDetails = ScopeData.GetUserDetailsFromGuid(userGuid);
            Tracer.LogExit(userDetails);
            return userDetails;
        }           

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<string> GetChildObjectsDetails(string guID, string objectTypes)
        {
            Tracer.LogEntrace(guID, objectTypes);
            // objectTypes filters which kinds of child objects under guID are listed. Together
            // with SearchResults, this backs directory browsing for scope selection.
            List<string> lstChildDetails = ScopeData.GetChildObjectsDetails(guID, objectTypes);
            Tracer.LogExit(lstChildDetails);
            return lstChildDetails;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<string> SearchResults(string objectTypes, string keyword)
        {            
            Tracer.LogEntrace(objectTypes, keyword);
            List<string> lstSearchResults = ScopeData.SearchResults(objectTypes, keyword);
            Tracer.LogExit(lstSearchResults);
            return lstSearchResults;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool RegisterLicense(string licenseElt, out string message)
        {
            Tracer.LogEntrace(licenseElt);
            message = string.Empty;
            // licenseElt is the license content passed through as a string. The outcome and
            // explanation come entirely from LicenseUtil.
            bool isRegistered = LicenseUtil.RegisterLicense(licenseElt, out message);
            Tracer.LogExit(isRegistered, message);
            return isRegistered;
        }
  
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetRegisteredLicense()
        {
            Tracer.LogEntrace();
            // Returns the stored license as a string. IsAuthenticatedAdmin parses this same string
            // into LicenseSettings to read the added admins.
            string licenseSettings = LicenseUtil.LoadRegisteredLicense();
            Tracer.LogExit(licenseSettings);
            return licenseSettings;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public ServiceCodes CheckLicense(out Dictionary<string,string> dictLicenseParameters)
        {
            Tracer.LogEntrace();
            ServiceCodes code = LicenseUtil.CheckLicense(out dictLicenseParameters);
            // The trace records only how many parameters came back, not their values.
            Tracer.LogExit(code, dictLicenseParameters.Count);
            return code;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool RegisterSupportLicense(string licenseElt, out string message)
        {
            Tracer.LogEntrace(licenseElt);
            message = string.Empty;
            bool isRegistered = LicenseUtil.RegisterSupportLicense(licenseElt, out message);
            Tracer.LogExit(isRegistered, message);
            return isRegistered;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool RegisterAdminCountLicense(string licenseElt, out string message)
        {
            Tracer.LogEntrace(licenseElt);
            message = string.Empty;
            bool isRegistered = LicenseUtil.RegisterAdminCountLicense(licenseElt, out message);
            Tracer.LogExit(isRegistered, message);
            return isRegistered;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool AddAdmin(Dictionary<string,bool> dictAdminElements,out string message)
        {
            Tracer.LogEntrace(dictAdminElements.Count);
            message = string.Empty;
            // Keys are admin identifiers, and each bool is stored as that admin's root flag, which
            // IsAuthenticatedAdmin later returns as isRootAdmin.
            bool isAdded = LicenseUtil.AddAdmin(dictAdminElements, out message);
            Tracer.LogExit(isAdded, message);
            return isAdded;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IsAuthenticatedUser(string userName, string password, out string message)
        {
            Tracer.LogEntrace(userName);       
            bool success = false;
            message = string.Empty;
            // The password is checked against the domain the service host belongs to. A user from
            // another domain is validated against the host's domain.
            string domainName = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain().Name;
            success = DomainUtility.IsADAuthenticatedUser(userName, domainName, password);
            // message is set only on failure. Success leaves it empty.
            if (!success) message = Strings.User_Not_Authenticated_error_string;
            Tracer.LogExit(success, message);
            return success;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IsAuthenticatedAdmin(string userName, string password, out string message, out bool isRootAdmin)
        {
            Tracer.LogEntrace(userName);
            bool success = false;
            isRootAdmin = false;
            message = string.Empty;
            // The license string is re-read and parsed on every call, so newly added admins take
            // effect without a restart. If parsing yields null, the final else-if branch applies.
            LicenseSettings licenseSettings = LicenseSettings.GetClassFromXmlString(GetRegisteredLicense());
            if (licenseSettings != null)
            {
                // With no added admins, only the configured local administrator name, compared
                // case-insensitively, and its exact password are accepted. That login is always
                // treated as root.
                if (licenseSettings.dictAddedAdmins.Count == 0)
                {
                    if (userName.Equals(Strings.LocalMachineAdministratorAccountName, StringComparison.InvariantCultureIgnoreCase) &&
                        password.Equals(Strings.LocalMachineAdministratorAccountPassword ))
                    {
                        success = true;
                        isRootAdmin = true;
                    }
                    else
                    {
                        message = Strings.Your_not_authenticated;
                    }
                }
                else if (IsAuthenticatedUser(userName, password, out message))
                {
                    DirectoryEntry directoryEntry = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain().GetDirectoryEntry();
                    // The user name is escaped before it is formatted into the LDAP filter, so
                    // characters such as * or ( match literally instead of changing the query.
                    // Only the object GUID attribute is loaded.
                    var search = new DirectorySearcher(directoryEntry) { Filter = string.Format(Strings.LdapQueryUserGuid, EscapeLdapFilterValue(userName)), PropertiesToLoad = { Strings.ADAttributeObjectGuid } };
                    SearchResult result = search.FindOne();
                    if (result != null)
                    {
                        // objectGUID is returned as raw bytes. Guid.ToString gives the lowercase
                        // hyphenated form, which must match how keys are stored in
                        // dictAddedAdmins.
                        string adminGuid = new Guid(result.Properties[Strings.ADAttributeObjectGuid][0] as byte[]).ToString();
                        if (licenseSettings.dictAddedAdmins.ContainsKey(adminGuid))
                        {
                            success = true;
                            // The stored bool decides root status, so a registered admin can
                            // authenticate with isRootAdmin false.
                            isRootAdmin = licenseSettings.dictAddedAdmins[adminGuid];
                        }
                        else
                        {
                            message = Strings.You_are_not_an_admin;
                        }
                    }
                    else
                    {
                        message = Strings.This_user_not_found;
                    }
                }                
            }
            else if (userName.Equals(Strings.LocalMachineAdministratorAccountName, StringComparison.InvariantCultureIgnoreCase) && password.Equals(Strings.LocalMachineAdministratorAccountPassword))
            {
                success = true;
                isRootAdmin = true;
            }
            else
            {
                message = Strings.Your_not_authenticated;
            }

            
            Tracer.LogExit(success, message);
            return success;
        }

        /// <summary>
        /// Escapes the characters that carry meaning inside an LDAP filter value as a backslash
        /// plus two hex digits, for example a*b( becomes a\2ab\28. Null and empty input are
        /// returned unchanged, and all other characters are copied as-is.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Gets Report details
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GetReportDetails(string query)
        {
            DataTable dt = new DataTable();
            // The query string goes straight to ErrorLog.GetReportData. Both the query syntax and
            // any error handling belong to that helper.
            dt = ErrorLog.GetReportData(query);
            return dt;
        }

        /// <summary>
        /// Get DC query status for the selected domain in the DC
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DCQueryStatus GetDcQueryStatusForThisDC(string domainName, string dcName)
        {
            
            // Reports query status for one domain controller of the domain.
            // GetDcQueryStatusForThisdomain returns the same status for every DC in the domain.
            return ErrorLog.GetDcQueryStatusForThisDC(domainName, dcName);
        }

        /// <summary>
        /// Get DC query status for the selected domain in the all DCs
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<DCQueryStatus> GetDcQueryStatusForThisdomain(string domainName)
        {

            return ErrorLog.GetDcQueryStatusForThisdomain(domainName);
        }

        /// <summary>
        /// Gets Error details
        /// </summary>
        /// <returns>DataTable</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable GetErrorDetails()
        {
            DataTable dt = new DataTable();
            // Takes no filter, so whatever ErrorLog.GetErrorDetails selects is returned.
            // Exceptions are not caught here.
            dt = ErrorLog.GetErrorDetails();
            return dt;
        }
        
    }
}
