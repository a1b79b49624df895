/*
 * Declares every call the site makes on the notifier service through a remoting proxy. The calls
 * cover installation facts, scope setup and permissions, logon-failure and lockout analysis,
 * unlocking and history reports, domain controller choice, mail settings, directory browsing,
 * licensing, admin login and raw reports. Scope details travel as strings, and results come back
 * as DataTables, dictionaries or lists. The proxy is typed by this interface, so each signature
 * must match the service's implementation exactly. Values passed across must be serializable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GalneTro;

namespace ElreVanAccountLockoutAnalyzerInterface
{
    /// <summary>
    /// The remoting contract of the lockout notifier service: what the service's EventAnalyzer
    /// (tcp://host:8090/analyzer.soap) offers the site. Out and ref parameters are as the service declares them.
    /// </summary>
    public interface IEventAnalyzerInterface
    {
        string GetInstalledMachineName();
        string GetInstalledDomainName();
        List<string> GetListOfScopeDetailsAsString();
        string GetScopeDetailAsStringForThisDomain(string domainName);
        /// <summary>
        /// Because serverName and userName are ref, the service can write values back to the
        /// caller. domainDN and errorMessage are filled only by the service.
        /// </summary>
        bool ScopeAuthentication(string scopeName, ref string serverName, ref string userName, string password, out string errorMessage, out string domainDN);
        void UpdateScopeDetails(string scopeDetailAsString);
        /// <summary>
        /// isPrivilegeRequired comes back beside the permission table.
        /// </summary>
        DataTable GetRootDCPermissionAccessList(string scopeDetailAsString, out bool isPrivilegeRequired);
        bool SetAPIEventLogAccessPermission(string scopeDetailAsString, string adminName, string adminPassword, out string message);
        DataTable GetPreAuthenticationLogonFailures(string domainName, DateTime fromLocalTime, DateTime toLocalTime, out string message);
        string GetReasonForPreAuthenticationFailure(string domainName, long rowID, out string message);
        Dictionary<DateTime, int> GetLogonFailuresCountWithDate(string domainName, DateTime from, DateTime to);
        DataTable GetLockedLockedAccountsTable(string domainName, out string message);
        /// <summary>
        /// Besides the failure list, the caller receives a message, the possible lockout sources
        /// and a list of computer names.
        /// </summary>
        List<LogonFailureDetail> GetInformationForLockedUser(string domainName, long lockedItemID, out string message, out PossibleLockoutSources possibleLockoutSources, out List<string> lstComputers);
        /// <summary>
        /// This call is like the one above but limited to targetHostName, with no computer list
        /// returned.
        /// </summary>
        List<LogonFailureDetail> GetInformationForLockedUserInThisMachine(string domainName, long lockedItemID, string targetHostName, out string message, out PossibleLockoutSources possibleLockoutSources);
        Dictionary<string, string> UnlockUsersAccount(string domainName, List<string> lstUsersToUnlock, out string message);
        DataTable GettingAccountLockoutHistoryTable(string domainName, DateTime from, DateTime to);
        DataTable GettingAccountUnlockHistoryTable(string domainName, DateTime from, DateTime to);
        Dictionary<DateTime, int> GetLockedAccountsCountsWithDates(string domainName, DateTime from, DateTime to);
        bool SaveNotToUseDomainControllers(string domainName, List<string> lstNotToUseDcs, out string message);
        List<string> GetNotToUseDomainController(string domainName);
        bool TestingDC(string domainName, string dcName, out string message);
        List<string> GetDomainControllersToUse(string domainName);
        MailServerData LoadMailServerSettingsData();
        bool SaveMaileServerSettingsData(MailServerData mailServerData, out string message);
        bool TestMailServerSettings(MailServerData mailServerData, out string message);
        DataTable GetMailNotifyFailureTable(DateTime from, DateTime to);
        string GetRootScopeDetails();
        string GetUserDetailsFromGuid(string userGuid);
        List<string> GetChildObjectsDetails(string guID, string objectTypes);
        List<string> SearchResults(string objectTypes, string keyword);
        bool RegisterLicense(string licenseElt, out string message);
        string GetRegisteredLicense();
        /// <summary>
        /// The license parameters are returned through the out dictionary alongside the status
        /// code.
        /// </summary>
        ServiceCodes CheckLicense(out Dictionary<string, string> dictLicenseParameters);
        bool AddAdmin(Dictionary<string, bool> dictAdminElements, out string message);
        /// <summary>
        /// isRootAdmin is returned with the authentication result.
        /// </summary>
        bool IsAuthenticatedAdmin(string userName, string password, out string message, out bool isRootAdmin);
        /// <summary>
        /// The query text is passed to the service unchanged.
        /// </summary>
        DataTable GetReportDetails(string query);
        DataTable GetErrorDetails();
    }
}
