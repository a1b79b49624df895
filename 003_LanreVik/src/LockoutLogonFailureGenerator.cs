/*
 * Passes the web pages' requests about locked accounts, pre-authentication logon failures,
 * unlocking and mail server settings to the event analyzer that RemotingClient returns. Each
 * method is a single call on Analyzer with the same arguments, so tables, lists and messages come
 * back exactly as the analyzer gives them. The class keeps no state and adds no checks or error
 * handling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElreVanAccountLockoutAnalyzerInterface;
using GalneTro;

namespace LanreVik
{
    /// <summary>
    /// The pages' calls to the notifier service for lockouts, logon failures, unlocking and mail
    /// settings, each passed on to the service's EventAnalyzer.
    /// </summary>
    public static class LockoutLogonFailureGenerator
    {
        /// <summary>
        /// Fetched again on every access and never cached here, so each public method asks
        /// RemotingClient for the analyzer at the moment of its call.
        /// </summary>
        private static IEventAnalyzerInterface Analyzer
        {
            get { return RemotingClient.GetInstance().GetEventAnalyzer(); }
        }

        public static DataTable GetLockedLockedAccountsTable(string domainName, out string message)
        {
            return Analyzer.GetLockedLockedAccountsTable(domainName, out message);
        }

        public static List<LogonFailureDetail> GetInformationForLockedUser(string domainName, long lockedItemID, out string message, out PossibleLockoutSources possibleLockoutSources, out List<string> lstComputers)
        {
            return Analyzer.GetInformationForLockedUser(domainName, lockedItemID, out message, out possibleLockoutSources, out lstComputers);
        }

        public static List<LogonFailureDetail> GetInformationForLockedUserInThisMachine(string domainName, long lockedItemID, string targetHostName, out string message, out PossibleLockoutSources possibleLockoutSources)
        {
            return Analyzer.GetInformationForLockedUserInThisMachine(domainName, lockedItemID, targetHostName, out message, out possibleLockoutSources);
        }

        /// <summary>
        /// message is a ref parameter here but goes to the analyzer's out parameter, so any text
        /// the caller put in it is replaced by the analyzer's.
        /// </summary>
        public static DataTable GetLogonFailureMessages(string domainName, DateTime fromLocalTime, DateTime toLocalTime, ref string message)
        {
            return Analyzer.GetPreAuthenticationLogonFailures(domainName, fromLocalTime, toLocalTime, out message);
        }

        /// <summary>
        /// Calls the analyzer's pre-authentication reason lookup; as above, the caller's ref
        /// message is overwritten through the analyzer's out parameter.
        /// </summary>
        public static string GetReasonForLogonFailureMessage(string domainName, long rowID, ref string message)
        {
            return Analyzer.GetReasonForPreAuthenticationFailure(domainName, rowID, out message);
        }

        public static MailServerData LoadMailServerSettingsData(ref string message)
        {
            return Analyzer.LoadMailServerSettingsData();
        }

        public static bool TestMailServerSettings(MailServerData mailServerData, ref string message)
        {
            return Analyzer.TestMailServerSettings(mailServerData, out message);
        }

        public static bool SaveMaileServerSettingsData(MailServerData mailServerData, ref string message)
        {
            return Analyzer.SaveMaileServerSettingsData(mailServerData, out message);
        }

        /// <summary>
        /// Returns the analyzer's dictionary unchanged; lstUsersToUnlock goes through unchecked, so
        /// an empty or null list gets whatever the analyzer does with it.
        /// </summary>
        public static Dictionary<string, string> UnlockUser(string domainName, List<string> lstUsersToUnlock, out string message)
        {
            return Analyzer.UnlockUsersAccount(domainName, lstUsersToUnlock, out message);
        }
    }
}
