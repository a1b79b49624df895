/*
 * Finds locked-out accounts in each configured domain and works out which domain controller
 * processed the bad password that locked each one. It stores each lockout and responds to new ones
 * with a background event-log thread, a mail and an optional unlock. The startup sweep, the
 * single-account update and the table builder share this tail, and the table builder checks stored
 * records first. Later calls take a stored row ID and rebuild the failure history from saved
 * reasons, then stored DC and client logs, then the primary DC's live log. Errors are logged and
 * caught almost everywhere, so callers get empty or partial results rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices.Protocols;
using System.Linq;
using ElreVan.DirectoryServices;
using ElreVan.Utilities;
using GalneTro;
using System.Threading;


namespace AccountLockoutNotifier
{
    /// <summary>
    /// All members are static and no field is shared between calls. Each call builds and disposes
    /// its own DomainUtilities, and only the UpdateInformationForLockedUser threads it starts can
    /// run on after the call returns.
    /// </summary>
    public class ElreVanAccountLockoutAnalyzer
    {
        /// <summary>
        /// Updates the initially locked accounts.
        /// </summary>
        public static void UpdateInitiallyLockedAccounts()
        {
            Tracer.LogEntrace();

            try
            {
                // Every configured scope is processed in turn. An exception in one scope is caught
                // by the per-scope handler below, so the remaining domains are still checked.
                List<ScopeDetails> scopeDetailsList = ScopeConfiguration.GetAllScopeDetailsAsList();

                foreach (ScopeDetails scopeDetails in scopeDetailsList)
                {
                    try
                    {
                        // GetDomainFromScopeDetails resolves the scope to a Domain. The using
                        // block disposes that connection once this scope's users have been
                        // handled, so nothing from it can be kept for later scopes.
                        DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
                        using (domainUtilities)
                        {
                            // Every stored lockout of this domain is first marked unlocked, and
                            // the loop below sets the accounts that are still locked back to
                            // Locked. Without this step, an account unlocked since the last run
                            // would stay recorded as locked. It must therefore run before the
                            // scan.
                            AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlockedForThisDomain(domainUtilities.domain.Name);

                            // Keys are samAccountNames and values are the lockout times read from
                            // each user entry. If this comes back empty, including the empty
                            // dictionary returned after a search error, every record of the domain
                            // stays marked unlocked.
                            Dictionary<string, DateTime> currentlyLockedOutUsersForThisDomain = GetCurrentlyLockedOutUsersInfoForThisDomain(domainUtilities.domain);

                            foreach (KeyValuePair<string, DateTime> keyPairValue in currentlyLockedOutUsersForThisDomain)
                            {
                                // This lookup sits outside the per-user try. If it throws, the
                                // per-scope catch handles the exception and the remaining users of
                                // this domain are skipped.
                                DirectoryEntry userDirectoryEntry = QuaberioADUtilities.GetDirectoryEntryFromUserName(domainUtilities.domain.GetDirectoryEntry(), keyPairValue.Key);

                                LockoutUserDetail lockoutUserDetail = null;
                                string dcName;
                                DateTime userLockoutTime;
                                string samAccountName;

                                try
                                {
                                    samAccountName = keyPairValue.Key;
                                    userLockoutTime = keyPairValue.Value;
                                    // samAccountName is reread from the entry, and userLockoutTime
                                    // is replaced by the lockoutTime of the matching DC. If no
                                    // reachable DC matches, dcName comes back empty and the time
                                    // from the domain search is kept.
                                    dcName = GetLockoutOriginatedDCForThisUser(domainUtilities, userDirectoryEntry, ref samAccountName, ref userLockoutTime);

                                    lockoutUserDetail = GetLockoutUserDetailForThisUser(domainUtilities, userDirectoryEntry, dcName, samAccountName, userLockoutTime);
                                }
                                catch (Exception ex)
                                {
                                    Tracer.LogException(ex);
                                    ErrorLog.UpdateErrorDetails("UpdateInitiallyLockedAccounts", ex);
                                }

                                // This is null only when one of the two calls above threw.
                                // GetLockoutUserDetailForThisUser catches its own errors and
                                // returns a partly filled detail, and that detail is still stored.
                                if (lockoutUserDetail != null)
                                {
                                    bool isAccuntOlder = false;
                                    // isAccuntOlder is set by the DB layer. The collection thread,
                                    // the mail and the automatic unlock below run only when it
                                    // comes back false. insertedRowID is the row that both the
                                    // thread and the mail refer to.
                                    long insertedRowID = AccountLockoutDBUtilities.UpdateLockedAccountDetail(lockoutUserDetail, AccountStatus.AccountLocked, out isAccuntOlder);
                                    Tracer.Log("UpdateInitiallyLockedAccounts updated row ID = {0}", insertedRowID);

                                    if (!isAccuntOlder)
                                    {
                                        LockedAccountInformationArgs lockedAccountInformationArgs = new LockedAccountInformationArgs();
                                        lockedAccountInformationArgs.insertedRowID = insertedRowID;
                                        lockedAccountInformationArgs.scopeDetails = scopeDetails;
                                        lockedAccountInformationArgs.lockoutUserDetail = lockoutUserDetail;
                                        // The thread collects event-log information for the stored
                                        // row in the background. It is never joined, so it keeps
                                        // running while the mail is sent, and the account may
                                        // already have been unlocked by then.
                                        Thread informationForLockedUserThread = new Thread(APIEventLogUtilities.UpdateInformationForLockedUser);
                                        informationForLockedUserThread.Start(lockedAccountInformationArgs);

                                        // Settings are reloaded for each new lockout, so a change
                                        // saved while the sweep runs applies to the accounts
                                        // handled after it.
                                        GeneralSettingsData generalSettingsData = GeneralSettingUtilities.LoadGeneralSettings();

                                        //Send mail notification if it was enabled from notification settings
                                        if (generalSettingsData.isMailNotifyOnAccountLockoutEnabled)
                                            GeneralSettingUtilities.SendAccountLockoutDetailMail(scopeDetails.DomainName, lockoutUserDetail.samAccountName, lockoutUserDetail.displayName,
                                                                              lockoutUserDetail.lockoutTime.Value, generalSettingsData.TargetMailIDs, insertedRowID, lockoutUserDetail.distinguisedName);

                                        //Automatically unlock the account if option to automated account is enabled in settings
                                        if (generalSettingsData.isAutomaticUnlockEnabled)
                                            if (UnlockUserAccount(scopeDetails.DomainName, domainUtilities.domain.GetDirectoryEntry(), lockoutUserDetail.samAccountName))
                                            {
                                                // The record is switched to unlocked only when
                                                // UnlockUserAccount returns true. On failure the
                                                // record stays Locked, and only the error log shows
                                                // what happened.
                                                string unlockType = UnlockType.AutomaticallyUnlocked.ToString();

                                                // The record is matched by domain, DC short name and
                                                // account name. The unlock type marks the unlock as
                                                // automatic.
                                                AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked(scopeDetails.DomainName, lockoutUserDetail.dcName,
                                                                                                               lockoutUserDetail.samAccountName, unlockType);
                                            }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        ErrorLog.UpdateErrorDetails("UpdateInitiallyLockedAccounts", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("UpdateInitiallyLockedAccounts", ex);
            }

            Tracer.LogExit();
        }

        /// <summary>
        /// Updates the locked account.
        /// </summary>
        /// <param name="lockoutUserDetail">The lockout user detail.</param>
        public static void UpdateLockedAccount(string domainName, LockoutUserDetail lockoutUserDetail, string resDN)
        {
            // Handles one lockout whose detail the caller has already built. Unlike the sweep, it
            // does not search AD or trace the DC. resDN is given to the mail in place of the
            // detail's distinguished name.
            Tracer.LogEntrace(domainName, lockoutUserDetail.samAccountName, resDN);

            try
            {
                ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
                // The domain connection is used here only for the automatic unlock. If the scope
                // or domain cannot be resolved, the catch below logs the error and nothing is
                // stored.
                DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
                using (domainUtilities)
                {
                    bool isAccuntOlder = false;
                    long insertedRowID = AccountLockoutDBUtilities.UpdateLockedAccountDetail(lockoutUserDetail, AccountStatus.AccountLocked, out isAccuntOlder);
                    Tracer.Log("UpdateInitiallyLockedAccounts updated row ID = {0}", insertedRowID);

                    // The same new-lockout handling as in the sweep: a background collection
                    // thread, an optional mail and an optional automatic unlock with a DB status
                    // change.
                    if (!isAccuntOlder)
                    {
                        LockedAccountInformationArgs lockedAccountInformationArgs = new LockedAccountInformationArgs();
                        lockedAccountInformationArgs.insertedRowID = insertedRowID;
                        lockedAccountInformationArgs.scopeDetails = scopeDetails;
                        lockedAccountInformationArgs.lockoutUserDetail = lockoutUserDetail;
                        Thread informationForLockedUserThread = new Thread(APIEventLogUtilities.UpdateInformationForLockedUser);
                        informationForLockedUserThread.Start(lockedAccountInformationArgs);

                        GeneralSettingsData generalSettingsData = GeneralSettingUtilities.LoadGeneralSettings();

                        //Send mail notification if it was enabled from notification settings
                        if (generalSettingsData.isMailNotifyOnAccountLockoutEnabled)
                            GeneralSettingUtilities.SendAccountLockoutDetailMail(domainName, lockoutUserDetail.samAccountName, lockoutUserDetail.displayName,
                                                              lockoutUserDetail.lockoutTime.Value, generalSettingsData.TargetMailIDs, insertedRowID, resDN);

                        //Automatically unlock the account if option to automated account is enabled in settings
                        if (generalSettingsData.isAutomaticUnlockEnabled)
                            if (UnlockUserAccount(domainName, domainUtilities.domain.GetDirectoryEntry(), lockoutUserDetail.samAccountName))
                            {
                                string unlockType = UnlockType.AutomaticallyUnlocked.ToString();

                                AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked(domainName, lockoutUserDetail.dcName,
                                                                                               lockoutUserDetail.samAccountName, unlockType);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("UpdateLockedAccount", ex);
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Checks the lockout originated DC for this user.
        /// </summary>
        /// <param name="domainUtilities">The domain utilities.</param>
        /// <param name="userDirectoryEntry">User directory entry.</param>
        /// <param name="dcName">Name of the dc.</param>
        /// <returns></returns>
        public static bool CheckLockoutOriginatedDCForThisUser(DomainUtilities domainUtilities, DirectoryEntry userDirectoryEntry, string dcName,
                                                               ref string lockoutOriginatedDc, ref string samAccountName, ref DateTime userLockoutTime)
        {
            // This is the single-DC form of the originating-DC test: it binds only to dcName. On a
            // match it fills the ref outputs; when it returns false it leaves lockoutOriginatedDc
            // and userLockoutTime as they were. samAccountName is overwritten from the entry
            // before the DC is contacted.
            Tracer.LogEntrace(domainUtilities.domain.Name, userDirectoryEntry.Path);
            bool isFound = false;
            DateTime? lockoutTime = null;

            try
            {
                ScopeDetails scopeDetails = domainUtilities.scopeDetails;
                string domainName = scopeDetails.DomainName;
                samAccountName = QuaberioADUtilities.GetSamAccountName(userDirectoryEntry);
                DateTime? badPasswordTime = null;

                DirectoryEntry bindEntry = null;

                try
                {
                    // A DC is queried only if its ping status equals "Reachable", ignoring case. Any
                    // other status returns false without logging an error.
                    string dcStatus = IPUtilities.PingMachineStatus(dcName);

                    if ("Reachable".Equals(dcStatus, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Binds to this server using the scope's settings. A null entry counts as
                        // no match.
                        bindEntry = ScopeDetailADBinder.GetDirectoryEntryByServerBind(dcName, scopeDetails);
                        if (bindEntry != null)
                        {
                            DirectorySearcher directorySearcher = new DirectorySearcher(bindEntry);
                            directorySearcher.Filter = string.Format("(&(objectCategory=person)(samaccountname={0}))", samAccountName);
                            // Only the two time attributes are loaded. A result that lacks either
                            // of them counts as no match.
                            directorySearcher.PropertiesToLoad.AddRange(new[] { "LockoutTime", "BadPasswordTime" });
                            SearchResult res = directorySearcher.FindOne();

                            if (res != null && res.Properties.Contains("BadPasswordTime") && res.Properties.Contains("LockoutTime"))
                            {
                                // badPasswordTime is kept separately on each DC, while lockoutTime
                                // replicates. So when both values read from this DC are equal,
                                // this DC counted the bad password that locked the account.
                                // FromFileTime returns local time, so the value is turned back
                                // into UTC before it is compared with lockoutTime.
                                badPasswordTime = DateTime.FromFileTime((long)res.Properties["BadPasswordTime"][0]).ToUniversalTime();
                                lockoutTime = DirectoryEntryUtility.GetDateTimeFromInterger8(res, "lockoutTime", true);

                                if (lockoutTime.HasValue && badPasswordTime.HasValue)
                                {
                                    // The times must be exactly equal; a difference of even one
                                    // tick counts as a mismatch and is only logged.
                                    if (lockoutTime == badPasswordTime)
                                    {
                                        isFound = true;
                                        lockoutOriginatedDc = dcName;
                                        userLockoutTime = lockoutTime.Value;

                                        // Strips the domain suffix: with domain corp.local,
                                        // DC1.corp.local becomes DC1. Contains and Replace are
                                        // case-sensitive, so DC1.CORP.LOCAL would be kept whole.
                                        if (lockoutOriginatedDc.Contains(domainName))
                                            lockoutOriginatedDc = lockoutOriginatedDc.Replace("." + domainName, "");

                                        Tracer.Log("CheckLockoutOriginatedDCForThisUser found DC {0}", dcName);
                                        Console.WriteLine(string.Format("CheckLockoutOriginatedDCForThisUser found DC {0}", dcName));
                                    }
                                    else
                                    {
                                        Tracer.Log("CheckLockoutOriginatedDCForThisUser LockoutTime and BadPasswordTime is not equal for DC {0}", dcName);
                                        Console.WriteLine(string.Format("CheckLockoutOriginatedDCForThisUser LockoutTime and BadPasswordTime is not equal for DC {0}", dcName));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                    ErrorLog.UpdateErrorDetails("CheckLockoutOriginatedDCForThisUser", ex);
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("CheckLockoutOriginatedDCForThisUser", ex);
            }

            Tracer.LogExit(isFound);
            return isFound;
        }

        /// <summary>
        /// Gets the lockout originated DC for this user.
        /// </summary>
        /// <param name="domainUtilities">The domain utilities.</param>
        /// <param name="samAccountName">Name of the sam account.</param>
        /// <param name="userDirectoryEntry">User directory entry.</param>
        /// <returns></returns>
        public static string GetLockoutOriginatedDCForThisUser(DomainUtilities domainUtilities, DirectoryEntry userDirectoryEntry, ref string samAccountName, ref DateTime userLockoutTime)
        {
            // Goes through the domain's DCs in list order and stops at the first reachable one
            // whose own badPasswordTime equals lockoutTime, returning that DC's short name. If no
            // DC matches, it returns an empty string and userLockoutTime keeps the caller's value.
            // A DC that fails to ping, bind or search is logged and skipped, so the loop goes on
            // to the next one.
            Tracer.LogEntrace(domainUtilities.domain.Name, userDirectoryEntry.Path);
            string lockoutOriginatedDc = string.Empty;
            DateTime? lockoutTime = null;

            try
            {
                ScopeDetails scopeDetails = domainUtilities.scopeDetails;
                string domainName = scopeDetails.DomainName;
                samAccountName = QuaberioADUtilities.GetSamAccountName(userDirectoryEntry);
                List<string> dcs = domainUtilities.GetDcsAsListFromDomain();
                DateTime? badPasswordTime = null;
                DirectoryEntry bindEntry = null;

                // Each DC costs a ping, a bind and a search. The time this takes therefore grows
                // with the number of DCs checked before a match is found.
                foreach (string dcName in dcs)
                {
                    try
                    {
                        string dcStatus = IPUtilities.PingMachineStatus(dcName);

                        if ("Reachable".Equals(dcStatus, StringComparison.InvariantCultureIgnoreCase))
                        {
                            bindEntry = ScopeDetailADBinder.GetDirectoryEntryByServerBind(dcName, scopeDetails);
                            if (bindEntry != null)
                            {
                                SearchResult res;
                                using (DirectorySearcher directorySearcher = new DirectorySearcher(bindEntry))
                                {
                                    directorySearcher.Filter = string.Format("(&(objectCategory=person)(samaccountname={0}))", samAccountName);
                                    directorySearcher.PropertiesToLoad.AddRange(new[] { "LockoutTime", "BadPasswordTime" });
                                    res = directorySearcher.FindOne();
                                }

                                if (res != null && res.Properties.Contains("BadPasswordTime") && res.Properties.Contains("LockoutTime"))
                                {
                                    badPasswordTime = (DateTime.FromFileTime((long)res.Properties["BadPasswordTime"][0]).ToUniversalTime());
                                    lockoutTime = DirectoryEntryUtility.GetDateTimeFromInterger8(res, "LockoutTime", true).Value;

                                    if (lockoutTime.HasValue && badPasswordTime.HasValue)
                                    {
                                        if (lockoutTime == badPasswordTime)
                                        {
                                            lockoutOriginatedDc = dcName;
                                            userLockoutTime = lockoutTime.Value;

                                            // The same suffix stripping as in the single-DC check.
                                            // The short name is what gets stored and mailed, and
                                            // GetDcSiteNameFromDcName adds the suffix back to find
                                            // the site.
                                            if (lockoutOriginatedDc.Contains(domainName))
                                                lockoutOriginatedDc = lockoutOriginatedDc.Replace("." + domainName, "");

                                            // Stops at the first match. If two DCs ever reported
                                            // equal times, the one that comes earlier in the DC
                                            // list would win.
                                            break;
                                        }
                                        else
                                        {
                                            Tracer.Log("GetLockoutOriginatedDCForThisUser LockoutTime and BadPasswordTime is not equal for DC {0}", dcName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        ErrorLog.UpdateErrorDetails("GetLockoutOriginatedDCForThisUser", ex);
                    }
                    finally
                    {
                        if (bindEntry != null)
                        {
                            bindEntry.Dispose();
                            bindEntry = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("GetLockoutOriginatedDCForThisUser", ex);
            }

            Tracer.LogExit("lockoutOriginatedDc = " + lockoutOriginatedDc);
            return lockoutOriginatedDc;
        }

        /// <summary>
        /// Gets the locked out users with lockout duration and lockout threshold.
        /// </summary>
        /// <param name="domainUtilities">The domain utilities.</param>
        /// <param name="userDirectoryEntry">User directory entry.</param>
        /// <param name="lockoutOriginatedDc">The lockout originated dc.</param>
        /// <param name="samAccountName">Name of the sam account.</param>
        /// <returns></returns>
        public static LockoutUserDetail GetLockoutUserDetailForThisUser(DomainUtilities domainUtilities, DirectoryEntry userDirectoryEntry, string lockoutOriginatedDc, string samAccountName, DateTime userLockoutTime)
        {
            // Builds the detail to store from the traced DC and time, plus the user's display
            // name, distinguished name, the DC's site and the lockout policy. The object is
            // created before the try, so errors return a partly filled detail, never null.
            Tracer.LogEntrace(domainUtilities.domain.Name, userDirectoryEntry.Path, lockoutOriginatedDc, samAccountName, userLockoutTime);
            LockoutUserDetail resUserDetail = new LockoutUserDetail();

            try
            {
                Domain domain = domainUtilities.domain;
                resUserDetail.domainName = domain.Name;
                resUserDetail.samAccountName = samAccountName;
                resUserDetail.dcName = lockoutOriginatedDc;
                resUserDetail.lockoutTime = userLockoutTime;

                // A missing attribute becomes an empty string, so the mail and the table get empty
                // text rather than null for these two fields.
                if (userDirectoryEntry.Properties.Contains("displayName"))
                    resUserDetail.displayName = userDirectoryEntry.Properties["displayName"][0].ToString();
                else resUserDetail.displayName = string.Empty;

                if (userDirectoryEntry.Properties.Contains("distinguishedName"))
                    resUserDetail.distinguisedName = userDirectoryEntry.Properties["distinguishedName"][0].ToString();
                else resUserDetail.distinguisedName = string.Empty;

                // The site is looked up from the short DC name. An empty dcName from a failed
                // trace gives an empty site.
                resUserDetail.siteName = GetDcSiteNameFromDcName(domain, lockoutOriginatedDc);

                int lockoutDuration = 0;
                DirectoryEntry domainEntry = domain.GetDirectoryEntry();

                // The domain's lockOutObservationWindow, in whole minutes, becomes the default
                // lockoutDuration, and lockOutThreshold below becomes the default threshold. Each
                // stays 0 when its attribute is missing.
                TimeSpan? lockoutDurationTimeSpan = QuaberioADUtilities.GetTimeSpanFromInteger8(domainEntry, "lockOutObservationWindow");
                if (lockoutDurationTimeSpan.HasValue)
                {
                    int? lockoutDurationInt = ConvertTimeSpanToMinutes(lockoutDurationTimeSpan);
                    if (lockoutDurationInt.HasValue)
                        lockoutDuration = lockoutDurationInt.Value;
                }

                int lockoutThreshold = 0;
                int? userLockoutThreshold = QuaberioADUtilities.GetInteger(domainEntry, "lockOutThreshold");
                if (userLockoutThreshold.HasValue)
                    lockoutThreshold = userLockoutThreshold.Value;

                // Above behaviour version 2, the user entry is checked for an overriding password
                // settings object. Otherwise the domain defaults are used as they are.
                int ADVersion = domainUtilities.GetADVersionFromDomain();

                if (ADVersion > 2)
                {
                    // The attribute is fetched into the entry's property cache explicitly, before
                    // Contains checks for it.
                    userDirectoryEntry.RefreshCache(new[] { "OverridenObjectList" });    //To Load OverridenObjectList

                    #region Load OverridenObjectList Attribute

                    if (userDirectoryEntry.Properties.Contains("OverridenObjectList"))
                    {
                        Tracer.Log("GetLockedOutUserDetailForThisUser ACS has been Overriten for this user");
                        // Only the first DN in the list is read as the overriding policy.
                        string PSODN = userDirectoryEntry.Properties["OverridenObjectList"][0].ToString();
                        DirectoryEntry PSOEntry = QuaberioADUtilities.GetPasswordPolicyDirectoryEntryFromDN(domainEntry, PSODN);

                        // With an override, the window comes only from the policy object: a
                        // missing msDS-LockoutObservationWindow gives 0 minutes rather than the
                        // domain value. A missing msDS-LockoutThreshold keeps the domain
                        // threshold.
                        TimeSpan lockOutObservationWindow = new TimeSpan();

                        TimeSpan? lockOutObservationWindowTS = QuaberioADUtilities.GetTimeSpanFromInteger8(PSOEntry, "msDS-LockoutObservationWindow");
                        if (lockOutObservationWindowTS.HasValue)
                            lockOutObservationWindow = lockOutObservationWindowTS.Value;
                        resUserDetail.lockoutDuration = ConvertTimeSpanToMinutes(lockOutObservationWindow);

                        int? overridenObjectLockoutThreshold = QuaberioADUtilities.GetInteger(PSOEntry, "msDS-LockoutThreshold");
                        if (overridenObjectLockoutThreshold.HasValue)
                            lockoutThreshold = overridenObjectLockoutThreshold.Value;
                        resUserDetail.lockoutThreshold = lockoutThreshold;
                    }
                    else
                    {
                        resUserDetail.lockoutDuration = lockoutDuration;
                        resUserDetail.lockoutThreshold = lockoutThreshold;
                    }

                    #endregion
                }
                else
                {
                    resUserDetail.lockoutDuration = lockoutDuration;
                    resUserDetail.lockoutThreshold = lockoutThreshold;
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("GetLockedOutUserDetailForThisUser", ex);
            }

            Tracer.LogExit();
            return resUserDetail;
        }

        /// <summary>
        /// Gets the currently locked out users detail as table.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <returns></returns>
        public static DataTable GetCurrentlyLockedOutUsersDetailAsTable(string domainName, out string message)
        {
            // Lists the current lockouts of one domain. A lockout already stored as Locked for
            // this name and time is taken from the DB as it is. Any other lockout is traced,
            // stored and, if new, handled exactly like the sweep, and it gets the stored row ID as
            // lockedItemId. message is always left empty.
            Tracer.LogEntrace(domainName);
            message = string.Empty;

            // This starting table has no columns. It is what gets returned when the domain cannot
            // be opened or the search fails before the final table is built.
            DataTable currentlyLockedoutUsersTable = new DataTable();

            // This call sits outside the try, so any exception it raises reaches the caller.
            ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);

            try
            {
                DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
                using (domainUtilities)
                {
                    try
                    {
                        Domain domain = domainUtilities.domain;
                        Dictionary<string, DateTime> currentlyLockedOutUsers = GetCurrentlyLockedOutUsersInfoForThisDomain(domain);
                        List<LockoutUserDetail> lockoutUserDetailList = new List<LockoutUserDetail>();

                        foreach (KeyValuePair<string, DateTime> keyPairValue in currentlyLockedOutUsers)
                        {
                            try
                            {
                                // Looks for a stored Locked record with this name and lockout
                                // time. A hit skips the AD tracing, the notification and the
                                // unlock for this account.
                                LockoutUserDetail resUserDetail = AccountLockoutDBUtilities.GetLockoutUserDetail(domain.Name, keyPairValue.Key, keyPairValue.Value, AccountStatus.AccountLocked);

                                if (resUserDetail != null)
                                    lockoutUserDetailList.Add(resUserDetail);
                                else
                                {
                                    DirectoryEntry userDirectoryEntry = QuaberioADUtilities.GetDirectoryEntryFromUserName(domainUtilities.domain.GetDirectoryEntry(), keyPairValue.Key);
                                    string samAccountName = keyPairValue.Key;
                                    DateTime userLockoutTime = keyPairValue.Value;
                                    // Same tracing as in the sweep: the name is reread from the
                                    // entry, and the time is replaced when a DC matches.
                                    string dcName = GetLockoutOriginatedDCForThisUser(domainUtilities, userDirectoryEntry, ref samAccountName, ref userLockoutTime);

                                    resUserDetail = GetLockoutUserDetailForThisUser(domainUtilities, userDirectoryEntry, dcName, samAccountName, userLockoutTime);

                                    bool isAccuntOlder = false;
                                    long insertedRowID = AccountLockoutDBUtilities.UpdateLockedAccountDetail(resUserDetail, AccountStatus.AccountLocked, out isAccuntOlder);
                                    Tracer.Log("GetCurrentlyLockedOutUsersDetailAsTable updated row ID = {0}", insertedRowID);

                                    if (!isAccuntOlder)
                                    {
                                        LockedAccountInformationArgs lockedAccountInformationArgs = new LockedAccountInformationArgs();
                                        lockedAccountInformationArgs.insertedRowID = insertedRowID;
                                        lockedAccountInformationArgs.scopeDetails = scopeDetails;
                                        lockedAccountInformationArgs.lockoutUserDetail = resUserDetail;
                                        Thread informationForLockedUserThread = new Thread(APIEventLogUtilities.UpdateInformationForLockedUser);
                                        informationForLockedUserThread.Start(lockedAccountInformationArgs);

                                        GeneralSettingsData generalSettingsData = GeneralSettingUtilities.LoadGeneralSettings();

                                        //Send mail notification if it was enabled from notification settings
                                        if (generalSettingsData.isMailNotifyOnAccountLockoutEnabled)
                                            GeneralSettingUtilities.SendAccountLockoutDetailMail(scopeDetails.DomainName, resUserDetail.samAccountName, resUserDetail.displayName,
                                                                              resUserDetail.lockoutTime.Value, generalSettingsData.TargetMailIDs, insertedRowID, resUserDetail.distinguisedName);

                                        //Automatically unlock the account if option to automated account is enabled in settings
                                        if (generalSettingsData.isAutomaticUnlockEnabled)
                                            if (UnlockUserAccount(scopeDetails.DomainName, domainUtilities.domain.GetDirectoryEntry(), resUserDetail.samAccountName))
                                            {
                                                string unlockType = UnlockType.AutomaticallyUnlocked.ToString();

                                                AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked(scopeDetails.DomainName, resUserDetail.dcName,
                                                                                                               resUserDetail.samAccountName, unlockType);
                                            }
                                    }

                                    // Set on the in-memory detail so the table's lID column
                                    // carries the row ID, even though the detail was built before
                                    // it was stored.
                                    resUserDetail.lockedItemId = insertedRowID;

                                    lockoutUserDetailList.Add(resUserDetail);
                                }
                            }
                            catch (Exception ex)
                            {
                                Tracer.LogException(ex);
                                ErrorLog.UpdateErrorDetails("GetCurrentlyLockedOutUsersDetailAsTable", ex);
                            }
                        }

                        // Only details gathered without an exception reach the table; a user whose
                        // processing threw is simply missing from it.
                        currentlyLockedoutUsersTable = GetLockoutTableFromLstOfLockoutUserDetail(lockoutUserDetailList);
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        ErrorLog.UpdateErrorDetails("GetCurrentlyLockedOutUsersDetailAsTable", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("GetCurrentlyLockedOutUsersDetailAsTable", ex);
            }

            Tracer.LogExit(currentlyLockedoutUsersTable.Rows.Count);
            return currentlyLockedoutUsersTable;
        }

        /// <summary>
        /// Gets the information for locked user in this machine.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="lockedItemID">The locked item id.</param>
        /// <param name="targetHostName">Name of the target host.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public static List<LogonFailureDetail> GetInformationForLockedUserInThisMachine(string domainName, long lockedItemID, string targetHostName, out string message,
                                                                                        out PossibleLockoutSources possibleLockoutSources)
        {
            // Reads live client-side events for the stored lockout directly from targetHostName
            // and turns each one into a failure row in local time. It then asks
            // PossibleLockoutSources for likely sources on that machine. An unreachable host sets
            // message and returns an empty list, and an exception puts its text in message.
            Tracer.LogEntrace(domainName, lockedItemID, targetHostName);
            message = string.Empty;
            List<LogonFailureDetail> logonFailureDetailList = new List<LogonFailureDetail>();
            possibleLockoutSources = new PossibleLockoutSources();

            try
            {
                // The host must answer a ping before any event log is read from it.
                string targetHostStatus = IPUtilities.PingMachineStatus(targetHostName);
                if ("Reachable".Equals(targetHostStatus, StringComparison.InvariantCultureIgnoreCase))
                {
                    ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
                    // The stored detail supplies the account and lockout time that the event query
                    // uses.
                    LockoutUserDetail lockoutUserDetail = AccountLockoutDBUtilities.GetLockoutUserDetailForThisLockedItemId(domainName, lockedItemID);

                    List<EventLogWrapper> machineEventLogWrapperList = APIEventLogUtilities.GetClientEventsWrapperForThisMachine(scopeDetails, lockoutUserDetail, targetHostName);

                    foreach (EventLogWrapper eventLogWrapper in machineEventLogWrapperList)
                    {
                        LogonFailureDetail logonFailureDetail = new LogonFailureDetail();

                        logonFailureDetail.SourceMachineName = eventLogWrapper.SourceHostName;
                        logonFailureDetail.failureTime = eventLogWrapper.TimeGenerated.ToLocalTime();
                        logonFailureDetail.reason = eventLogWrapper.Reason;

                        logonFailureDetailList.Add(logonFailureDetail);
                    }

                    // Sources are looked up even when no events were returned for the machine.
                    possibleLockoutSources = PossibleLockoutSources.GettingPossibleLockoutSourcesForUserInThisMachineUsingAPI(scopeDetails, targetHostName, lockoutUserDetail.samAccountName);
                }
                else
                    message = "DC is not pingable.";
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = ex.Message;
                ErrorLog.UpdateErrorDetails("GetInformationForLockedUserInThisMachine", ex);
            }

            Tracer.LogExit(logonFailureDetailList.Count);
            return logonFailureDetailList;
        }

        /// <summary>
        /// Gets the information for locked user.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="lockedItemID">The locked item id.</param>
        /// <returns></returns>
        public static List<LogonFailureDetail> GetInformationForLockedUser(string domainName, long lockedItemID, out string message, out PossibleLockoutSources possibleLockoutSources, out List<string> lstComputers)
        {
            // Rebuilds the failure history of one stored lockout, trying sources in order: reasons
            // saved in the DB for this row, then stored DC and client logs, then a live lockout
            // event on the primary DC. isPosCallerDecided records whether a lockout source machine
            // was found. If none was traced, lstComputers is filled with every computer and DC of
            // the domain for the caller. message carries only the text of an exception caught at
            // the outer level.
            Tracer.LogEntrace(domainName, lockedItemID);
            message = string.Empty;
            List<LogonFailureDetail> logonFailureDetailList = new List<LogonFailureDetail>();
            possibleLockoutSources = new PossibleLockoutSources();
            lstComputers = new List<string>();

            try
            {
                LockoutUserDetail lockoutUserDetail = AccountLockoutDBUtilities.GetLockoutUserDetailForThisLockedItemId(domainName, lockedItemID);
                bool isPosCallerDecided = false;

                // An unknown row ID only logs a message and returns the empty list.
                if (lockoutUserDetail != null)
                {
                    ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
                    List<LockoutReasonTable> lockoutReasonTableAsList = AccountLockoutDBUtilities.GetLockoutReasonTableAsListForThisLockedItemId(domainName, lockedItemID);

                    if (0 < lockoutReasonTableAsList.Count)
                    {
                        // Splits the saved reasons by Windows Security event ID into three groups.
                        // The first is failed logons recorded on a machine: 4625, and the older
                        // 529 to 535 and 539. The second is Kerberos pre-authentication failures
                        // recorded on a DC: 4771 and the older 675. The third is the
                        // account-lockout event, 4740 and the older 644, of which only the first
                        // is used.
                        List<LockoutReasonTable> reasonTableForMachineList = lockoutReasonTableAsList.Where(lst => lst.EventId == 4625 || lst.EventId == 529 || lst.EventId == 530 ||
                                                                                                                  lst.EventId == 531 || lst.EventId == 532 ||
                                                                                                                  lst.EventId == 533 || lst.EventId == 534 ||
                                                                                                                  lst.EventId == 535 || lst.EventId == 539).ToList();

                        List<LockoutReasonTable> reasonTableForDCList = lockoutReasonTableAsList.Where(lst => lst.EventId == 675 || lst.EventId == 4771).ToList();

                        LockoutReasonTable lockOutReasonForSourceDC = lockoutReasonTableAsList.Where(lst => lst.EventId == 644 || lst.EventId == 4740).FirstOrDefault();

                        // The machine named in the lockout event is the source to analyse. Finding
                        // it also skips the live primary-DC lookup at the end.
                        if (lockOutReasonForSourceDC != null)
                        {
                            possibleLockoutSources = PossibleLockoutSources.GettingPossibleLockoutSourcesForUserInThisMachineUsingAPI(scopeDetails,
                                                                                                                                      lockOutReasonForSourceDC.SourceName,
                                                                                                                                      lockoutUserDetail.samAccountName);
                            isPosCallerDecided = true;
                        }

                        // One row is made per DC pre-authentication failure. When machine events
                        // exist, each row takes its source and reason from the machine event that
                        // GetClientReasonInformationForGivenTime picks for that failure time, so
                        // the row names the client rather than the DC's source.
                        foreach (LockoutReasonTable lockoutUserReasonEvent in reasonTableForDCList)
                        {
                            LogonFailureDetail logonFailureUserDetail = new LogonFailureDetail();
                            logonFailureUserDetail.SourceMachineName = lockoutUserReasonEvent.SourceName;
                            logonFailureUserDetail.failureTime = lockoutUserReasonEvent.FailureTime.ToLocalTime();

                            if (0 < reasonTableForMachineList.Count)
                            {
                                LockoutReasonTable lockoutMachineReasonEvent = AnalyzerUtilities.GetClientReasonInformationForGivenTime(reasonTableForMachineList,
                                                                                                                                        lockoutUserReasonEvent.FailureTime);
                                logonFailureUserDetail.SourceMachineName = lockoutMachineReasonEvent.SourceName;
                                logonFailureUserDetail.reason = lockoutMachineReasonEvent.Reason;
                            }
                            else
                            {
                                // Without machine events, the row keeps the DC event's source, and
                                // its reason is the text for its pre-authentication failure code
                                // followed by the fixed Kerberos suffix.
                                string reason = EventLogHelper.GetReasonFromKerberoPreAuthFailureCode(lockoutUserReasonEvent.PreauthFailureCode) + " - Kerberos pre-authentication failed.";
                                logonFailureUserDetail.reason = reason;
                            }

                            logonFailureDetailList.Add(logonFailureUserDetail);
                        }

                        // Machine events are listed on their own only when there were no DC
                        // events. Otherwise they have already been folded into the DC rows above.
                        if (reasonTableForDCList.Count == 0)
                        {
                            foreach (LockoutReasonTable lockoutMachineReasonEvent in reasonTableForMachineList)
                            {
                                LogonFailureDetail logonFailureMachineDetail = new LogonFailureDetail();
                                logonFailureMachineDetail.SourceMachineName = lockoutMachineReasonEvent.SourceName;
                                logonFailureMachineDetail.failureTime = lockoutMachineReasonEvent.FailureTime.ToLocalTime();
                                logonFailureMachineDetail.reason = lockoutMachineReasonEvent.Reason;

                                logonFailureDetailList.Add(logonFailureMachineDetail);
                            }

                            // With no failure events of either kind but a lockout event present,
                            // the lockout is attributed to remote access through the DC from the
                            // lockout event's source. The first condition is already known to be
                            // true at this point.
                            if (reasonTableForDCList.Count == 0 && reasonTableForMachineList.Count == 0 && lockOutReasonForSourceDC != null) //Remote locked out
                            {
                                LogonFailureDetail logonFailureRemoteDetail = new LogonFailureDetail();
                                logonFailureRemoteDetail.SourceMachineName = lockOutReasonForSourceDC.SourceName;
                                logonFailureRemoteDetail.failureTime = lockOutReasonForSourceDC.FailureTime.ToLocalTime();
                                logonFailureRemoteDetail.reason = "Account was locked out from machine " + logonFailureRemoteDetail.SourceMachineName +
                                                                  " remotely by accessing resouces in DC.";

                                logonFailureDetailList.Add(logonFailureRemoteDetail);
                            }
                        }
                    }
                    else
                    {
                        // With no saved reasons for this row, the stored event logs are used
                        // instead. lockoutEventLogWrapper is filled by reference with the stored
                        // lockout event when one exists.
                        Tracer.Log("Lockout reason is not available in DB for locked item id = {0}", lockedItemID);
                        Console.WriteLine("Lockout reason is not available in DB for locked item id = {0}", lockedItemID);

                        EventLogWrapper lockoutEventLogWrapper = null;

                        logonFailureDetailList = GetLogonFailureDetailForLockedOutUserFromDBEventLog(domainName, lockoutUserDetail.dcName,
                                                                                                             lockoutUserDetail.samAccountName, scopeDetails, lockoutUserDetail,
                                                                                                             ref lockoutEventLogWrapper);

                        if (lockoutEventLogWrapper != null)
                        {
                            LogonFailureDetail logonFailureDCDetail = new LogonFailureDetail();
                            // The stored lockout event's SourceName goes through
                            // GetMachineNameFromIPAddress. The resulting name is used both for the
                            // row and for the source lookup.
                            logonFailureDCDetail.SourceMachineName = IPUtilities.GetMachineNameFromIPAddress(lockoutEventLogWrapper.SourceName, domainName);
                            logonFailureDCDetail.failureTime = lockoutEventLogWrapper.TimeGenerated;
                            logonFailureDCDetail.reason = "Account was locked out from machine " + logonFailureDCDetail.SourceMachineName +
                                                              " remotely by accessing resouces in DC.";
                            logonFailureDetailList.Add(logonFailureDCDetail);

                            possibleLockoutSources = PossibleLockoutSources.GettingPossibleLockoutSourcesForUserInThisMachineUsingAPI(scopeDetails, logonFailureDCDetail.SourceMachineName, lockoutUserDetail.samAccountName);
                            isPosCallerDecided = true;
                        }
                    }

                    // Last resort when no source machine has been found: read the lockout event
                    // live from the primary DC of the domain.
                    if (!isPosCallerDecided) //No lockout source found so far then read data from current domain controller
                    {
                        string primaryDcName = string.Empty;
                        bool isLockedOutTraced = false;
                        try
                        {
                            Tracer.Log("GetInformationForLockedUser is entering reding from current DC");
                            Console.WriteLine("GetInformationForLockedUser is entering reding from current DC");

                            DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
                            using (domainUtilities)
                            {
                                // PrimaryDC may be empty. In that case only the log line below
                                // records it, and the computer list is still filled.
                                primaryDcName = domainUtilities.PrimaryDC;

                                if (!string.IsNullOrEmpty(primaryDcName))
                                {
                                    try
                                    {
                                        // Looks for this account's lockout event at the stored
                                        // lockout time on the primary DC. lockoutTime must have a
                                        // value here, because Value is read without a check.
                                        EventLogWrapper lockoutEvent = APIEventLogUtilities.GetLockoutEventLogWrapper(scopeDetails, lockoutUserDetail.samAccountName, primaryDcName, lockoutUserDetail.lockoutTime.Value);

                                        if (lockoutEvent != null)
                                        {
                                            LogonFailureDetail logonFailureReadDCDetail = new LogonFailureDetail();

                                            string targetHostName = IPUtilities.GetMachineNameFromIPAddress(lockoutEvent.SourceHostName, domainName);
                                            logonFailureReadDCDetail.SourceMachineName = targetHostName;
                                            logonFailureReadDCDetail.failureTime = lockoutEvent.TimeGenerated;
                                            logonFailureReadDCDetail.reason = "Account was locked out from machine " + logonFailureReadDCDetail.SourceMachineName +
                                                              " remotely by accessing resouces in DC.";
                                            logonFailureDetailList.Add(logonFailureReadDCDetail);

                                            possibleLockoutSources = PossibleLockoutSources.GettingPossibleLockoutSourcesForUserInThisMachineUsingAPI(scopeDetails, logonFailureReadDCDetail.SourceMachineName, lockoutUserDetail.samAccountName);
                                            isLockedOutTraced = true;
                                        }
                                        else Tracer.Log("GetInformationForLockedUser is not residing in current DC to find reason");
                                    }
                                    catch (Exception ex)
                                    {
                                        Tracer.LogException(ex);
                                        ErrorLog.UpdateErrorDetails("GetInformationForLockedUser retrive DC locked Detail", ex);
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("GetInformationForLockedUser current DC is not reachable so can't find locked evidence");
                                    Tracer.Log("GetInformationForLockedUser current DC is not reachable so can't find locked evidence");
                                }

                                // Nothing was traced, so every computer of the domain is returned,
                                // followed by every DC, for the caller to examine.
                                if (!isLockedOutTraced)
                                {
                                    lstComputers = domainUtilities.GetComputersAsListFromDomain();
                                    lstComputers.AddRange(domainUtilities.GetDcsAsListFromDomain());
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Tracer.LogException(ex);

                            Tracer.Log("GetInformationForLockedUser found exception in current DC");
                            Console.WriteLine("GetInformationForLockedUser found exception in current DC = ");
                            Console.WriteLine(ex.Message);

                            ErrorLog.UpdateErrorDetails("GetInformationForLockedUser residing in current DC", ex);
                        }
                    }
                    else
                    {
                        Tracer.Log("GetInformationForLockedUser possible lockout source is already found");
                        Console.WriteLine("GetInformationForLockedUser possible lockout source is already found");
                    }
                }
                else
                {
                    Tracer.Log("GetInformationForLockedUser LockoutUserDetail is null");
                    Console.WriteLine("GetInformationForLockedUser LockoutUserDetail is null");
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = ex.Message;
                ErrorLog.UpdateErrorDetails("GetInformationForLockedUser", ex);
            }

            Tracer.LogExit(logonFailureDetailList.Count);
            Console.WriteLine("GetInformationForLockedUser exiting logonFailureDetailList.Count = " + logonFailureDetailList.Count);
            return logonFailureDetailList;
        }

        //To Find failure details if event log information is not retrived when account locked out first
        /// <summary>
        /// Gets the logon failure detail for locked out user from database event log.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="dcName">Name of the dc.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="scopeDetails">The scope details.</param>
        /// <param name="lockoutUserDetail">The lockout user detail.</param>
        /// <returns></returns>
        public static List<LogonFailureDetail> GetLogonFailureDetailForLockedOutUserFromDBEventLog(string domainName, string dcName, string userName,
                                                                                                   ScopeDetails scopeDetails, LockoutUserDetail lockoutUserDetail,
                                                                                                   ref EventLogWrapper lockoutEventLogWrapper)
        {
            // Rebuilds failures from the stored logs in two passes. The first takes up to ten
            // client events around the stored lockout event. The second goes through each source
            // machine in the stored DC events and uses client events matched to each DC event, or
            // the DC event's pre-authentication code when the machine returns no events.
            // lockoutEventLogWrapper is set by reference to the stored lockout event, or null.
            // Entries with the same time and machine are kept once, and the list comes back newest
            // first.
            Tracer.LogEntrace(domainName, dcName, userName);
            List<LogonFailureDetail> logonFailureDetailList = new List<LogonFailureDetail>();

            try
            {
                DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
                using (domainUtilities)
                {
                    try
                    {
                        // The stored lockout event is looked up with the detail's DC, not the
                        // dcName parameter. dcName is used only for the DC logs further down.
                        lockoutEventLogWrapper = EventLogDBUtilities.GetLockoutEventLogWrapper(domainName, lockoutUserDetail.dcName, userName, lockoutUserDetail.lockoutTime.Value);

                        string reason = string.Empty;

                        if (lockoutEventLogWrapper != null)
                        {
                            string machineName = lockoutEventLogWrapper.SourceHostName;
                            // The client window runs from five minutes before to one minute after
                            // the lockout event. For example, a lockout at 10:00:00 searches
                            // 09:55:00 to 10:01:00.
                            DateTime dtFromTime = lockoutEventLogWrapper.TimeGenerated.AddMinutes(-5);
                            DateTime dtToTime = lockoutEventLogWrapper.TimeGenerated.AddMinutes(1);
                            DateTime lockedOutTime = lockoutEventLogWrapper.TimeGenerated;

                            // Fetches this user's client events on the machine named in the
                            // lockout event within the window, with the lockout time passed as the
                            // reference point.
                            List<EventLogWrapper> machineLogs = APIEventLogUtilities.GetClientEventLogWrappersForThisUser(scopeDetails, userName, machineName, dtFromTime, dtToTime, lockedOutTime);
                            Tracer.Log("GetLogonFailureDetailForLockedOutUserFromDBEventLog machineLogCount = " + machineLogs.Count);

                            // At most ten entries come from this window. Each pass takes the event
                            // that GetCloseSoureceEventLogWrapper selects for the lockout time and
                            // removes it, so the next pass chooses among the rest. Once the list
                            // is empty, the remaining passes do nothing.
                            for (int count = 0; count < 10; count++)
                            {
                                try
                                {
                                    if (0 < machineLogs.Count)
                                    {
                                        EventLogWrapper machineELW = ElreVanLogonFailureAnalyzer.GetCloseSoureceEventLogWrapper(machineLogs, userName, lockedOutTime);
                                        AnalyzerUtilities.GetReasonFromSourceEventLogWrapper(domainName, machineELW, out reason);

                                        LogonFailureDetail logonFailureUserDetail = new LogonFailureDetail();

                                        logonFailureUserDetail.SourceMachineName = machineELW.SourceHostName;
                                        logonFailureUserDetail.reason = reason;
                                        logonFailureUserDetail.failureTime = machineELW.TimeGenerated;

                                        //Adding if it does not already exist in list
                                        LogonFailureDetail findMachineLogonFailureDetailDuplicate = logonFailureDetailList.Where(lst => lst.failureTime == logonFailureUserDetail.failureTime && lst.SourceMachineName == logonFailureUserDetail.SourceMachineName).FirstOrDefault();
                                        if (findMachineLogonFailureDetailDuplicate == null)
                                            logonFailureDetailList.Add(logonFailureUserDetail);

                                        machineLogs.Remove(machineELW);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Tracer.LogException(ex);
                                    ErrorLog.UpdateErrorDetails("GetLogonFailureDetailForLockedOutUserFromDBEventLog - ", ex);
                                }
                            }
                        }
                        else //If account locked event is not available just proceed with other DC log and client log
                        {
                            Tracer.Log("GetLogonFailureDetailForLockedOutUserFromDBEventLog lockedOutEvent is not available");
                        }

                        //Get DC log for Locked user
                        List<EventLogWrapper> finalDCList = EventLogDBUtilities.GetDCEventLogWrappersAsListForLockedUser(domainName, dcName, lockoutUserDetail);

                        Tracer.Log("GetLogonFailureDetailForLockedOutUserFromDBEventLog dcEventLogCount = " + finalDCList.Count);

                        while (0 < finalDCList.Count)
                        {
                            // Takes every event of the first event's machine out of the list at
                            // once, so the loop makes one pass per distinct SourceHostName and
                            // then ends.
                            string targetHostName = finalDCList[0].SourceHostName;

                            List<EventLogWrapper> dcEventLogWrapperListForThisMachine = finalDCList.Where(lst => lst.SourceHostName == targetHostName).ToList();
                            finalDCList.RemoveAll(lst => lst.SourceHostName == targetHostName);

                            try
                            {
                                dcEventLogWrapperListForThisMachine.Sort((x, y) => DateTime.Compare(x.TimeGenerated, y.TimeGenerated));
                                // Each machine's client window spans an hour on either side of its
                                // DC events. For example, DC events at 09:40 and 09:58 give a
                                // window from 08:40 to 10:58.
                                DateTime dtFromTime = dcEventLogWrapperListForThisMachine[0].TimeGenerated.AddMinutes(-60);
                                DateTime dtToTime = dcEventLogWrapperListForThisMachine[dcEventLogWrapperListForThisMachine.Count - 1].TimeGenerated.AddMinutes(60);

                                List<EventLogWrapper> clientLogsForThisAccountInThisMachineList = APIEventLogUtilities.GetClientEventLogWrappersForThisUser(scopeDetails, userName, targetHostName, dtFromTime, dtToTime, (DateTime)lockoutUserDetail.lockoutTime);

                                if (0 < clientLogsForThisAccountInThisMachineList.Count())
                                {
                                    foreach (EventLogWrapper dcEventLog in dcEventLogWrapperListForThisMachine)
                                    {
                                        try
                                        {
                                            LogonFailureDetail logonFailureUserDetail = new LogonFailureDetail();
                                            reason = string.Empty;

                                            // Each DC event is matched to the client event chosen
                                            // for its time. That client event's machine, reason
                                            // and time replace those of the DC event in the row.
                                            EventLogWrapper currentClientELW = ElreVanLogonFailureAnalyzer.GetCloseSoureceEventLogWrapper(clientLogsForThisAccountInThisMachineList, userName, dcEventLog.TimeGenerated);

                                            AnalyzerUtilities.GetReasonFromSourceEventLogWrapper(domainName, currentClientELW, out reason);

                                            logonFailureUserDetail.SourceMachineName = currentClientELW.SourceHostName;
                                            logonFailureUserDetail.reason = reason;
                                            logonFailureUserDetail.failureTime = currentClientELW.TimeGenerated;

                                            //Adding if it does not already exist in list
                                            LogonFailureDetail findCurrentClientELWDuplicate = logonFailureDetailList.Where(lst => lst.failureTime == logonFailureUserDetail.failureTime && lst.SourceMachineName == logonFailureUserDetail.SourceMachineName).FirstOrDefault();
                                            if (findCurrentClientELWDuplicate == null)
                                                logonFailureDetailList.Add(logonFailureUserDetail);
                                        }
                                        catch (Exception ex)
                                        {
                                            Tracer.LogException(ex);
                                            ErrorLog.UpdateErrorDetails("GetLogonFailureDetailForLockedOutUserFromDBEventLog - 0", ex);
                                        }
                                    }
                                }
                                else //No logs from target machine then proceeding with Kerberos Pre Authentication Code Failure
                                {
                                    // The machine returned no client events, so each reason comes
                                    // from the DC event's pre-authentication failure code. These
                                    // rows are converted to local time; the client-event rows
                                    // above are not.
                                    reason = string.Empty;

                                    foreach (EventLogWrapper kerberoPreAuthenticationEventWrapper in dcEventLogWrapperListForThisMachine)
                                    {
                                        string kerberoPreAuthReason = EventLogHelper.GetReasonFromKerberoPreAuthFailureCode(kerberoPreAuthenticationEventWrapper.PreauthFailureCode) + " - Kerberos pre-authentication failed.";

                                        LogonFailureDetail logonFailureUserDetail = new LogonFailureDetail();

                                        logonFailureUserDetail.SourceMachineName = kerberoPreAuthenticationEventWrapper.SourceHostName;
                                        logonFailureUserDetail.reason = kerberoPreAuthReason;
                                        logonFailureUserDetail.failureTime = kerberoPreAuthenticationEventWrapper.TimeGenerated.ToLocalTime();

                                        //Adding if it does not already exist in list
                                        LogonFailureDetail findCurrentClientELWDuplicate = logonFailureDetailList.Where(lst => lst.failureTime == logonFailureUserDetail.failureTime && lst.SourceMachineName == logonFailureUserDetail.SourceMachineName).FirstOrDefault();
                                        if (findCurrentClientELWDuplicate == null)
                                            logonFailureDetailList.Add(logonFailureUserDetail);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Tracer.LogExit(ex);
                                ErrorLog.UpdateErrorDetails("GetLogonFailureDetailForLockedOutUserFromDBEventLog - 1", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        ErrorLog.UpdateErrorDetails("GetLogonFailureDetailForLockedOutUserFromDBEventLog", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("GetLogonFailureDetailForLockedOutUserFromDBEventLog", ex);
            }

            //sortinng the failure date time
            if (0 < logonFailureDetailList.Count)
                logonFailureDetailList.Sort((x, y) => DateTime.Compare(y.failureTime, x.failureTime));

            Tracer.LogExit(logonFailureDetailList.Count);
            return logonFailureDetailList;
        }

        /// <summary>
        /// Unlocks the list of users account.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="lstLockedItemIds"></param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public static Dictionary<string, string> UnlockListOfUsersAccount(string domainName, List<string> lstLockedItemIds, out string message)
        {
            // Clears the lockout of each stored row ID and marks the record unlocked in the DB as
            // a service unlock. The result maps samAccountName to the success constant or to the
            // exception text, and a failed item does not stop the others. The domain connection is
            // opened outside any try, so a failure there reaches the caller.
            Tracer.LogEntrace(domainName, lstLockedItemIds.Count);
            message = string.Empty;
            Dictionary<string, string> resultForUnlockList = new Dictionary<string, string>();

            ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
            string name = string.Empty;

            DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
            using (domainUtilities)
            {
                foreach (string lockedItemID in lstLockedItemIds)
                {
                    try
                    {
                        // IDs arrive as strings and are parsed one at a time. A value that does
                        // not parse throws, and that item is recorded as a failure.
                        long lockedItemIDLong = long.Parse(lockedItemID);
                        LockoutUserDetail lockoutUserDetail = AccountLockoutDBUtilities.GetLockoutUserDetailForThisLockedItemId(domainName, lockedItemIDLong);
                        name = lockoutUserDetail.samAccountName;

                        DirectoryEntry userDirectoryEntry = QuaberioADUtilities.GetDirectoryEntryFromUserName(domainUtilities.domain.GetDirectoryEntry(), name);
                        // Writing 0 to lockoutTime is how AD clears a lockout. CommitChanges sends
                        // the write to the directory before the entry is closed.
                        userDirectoryEntry.Properties["lockoutTime"].Value = 0;
                        userDirectoryEntry.CommitChanges();
                        userDirectoryEntry.Close();
                        userDirectoryEntry.Dispose();

                        string unlockType = UnlockType.UnlockedByTool.ToString();

                        resultForUnlockList[name] = CommonVariableConstants.AccountSuccessfullyUnlocked;

                        // The DB record is updated only after the directory write has succeeded,
                        // because any exception above skips this call.
                        AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked(domainName, lockoutUserDetail.dcName, name, unlockType);
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        ErrorLog.UpdateErrorDetails("UnlockUserAccount", ex);
                        resultForUnlockList[name] = ex.Message;
                    }
                }
            }

            Tracer.LogExit(resultForUnlockList.Count);
            return resultForUnlockList;
        }

        /// <summary>
        /// Gets the currently locked out users info for this domain.
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, DateTime> GetCurrentlyLockedOutUsersInfoForThisDomain(Domain domain)
        {
            // Returns a map from samAccountName to lockout time for the accounts currently locked
            // in the domain. The search depends on the host's OS type and the domain's behaviour
            // version. Newer OS types on a domain above version 2 use one filter plus
            // IsAccountLocked. Windows 7 and 2008 R2 hosts, or a lower version, search by
            // lockoutDuration. Any other OS type returns an empty map. An error ends the search
            // and returns what was gathered so far.
            Tracer.LogEntrace(domain.Name);
            Dictionary<string, DateTime> currentlyLockedOutUsers = new Dictionary<string, DateTime>();

            try
            {
                DirectoryEntry domainEntry = domain.GetDirectoryEntry();
                DirectorySearcher directorySearcher = new DirectorySearcher(domainEntry);
                DirectoryEntry userDirectoryEntry = null;

                // The behaviour version is read from the domain entry's msDS-Behavior-Version. A
                // missing value throws, which yields an empty result.
                int ADVersion = int.Parse(domainEntry.Properties["msDS-Behavior-Version"][0].ToString());
                Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain ADVersion = {0}", ADVersion);
                OSType installedMachineOSType = EnvironmentInfo.InstalledMachineOSType;
                bool isLockoutDurationSearchRequired = false;

                switch (installedMachineOSType)
                {
                    case OSType.Windows8_10:
                    case OSType.Windows10_0:
                    case OSType.Windows2012_R2:
                        if (ADVersion > 2)
                        {
                            Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain Checking UnLockable option");
                            // Finds person objects with a nonzero lockoutTime; the directory keeps
                            // no lockout bit in userAccountControl to filter on. Each hit is still
                            // confirmed with IsAccountLocked, because lockoutTime can stay set
                            // after a lockout has expired.
                            directorySearcher.Filter = "(&(objectCategory=person)(lockoutTime>=1))";

                            #region For each item in userList

                            using (SearchResultCollection userList = directorySearcher.FindAll())
                            {
                                foreach (SearchResult user in userList)
                                {
                                    userDirectoryEntry = user.GetDirectoryEntry();

                                    string samAccountName = QuaberioADUtilities.GetSamAccountName(userDirectoryEntry);
                                    if (QuaberioADUtilities.IsAccountLocked(userDirectoryEntry))
                                    {
                                        currentlyLockedOutUsers.Add(samAccountName, QuaberioADUtilities.GetLockoutTimeFromUserEntry(userDirectoryEntry));
                                        Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain Account = " + samAccountName);
                                    }
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain Else");
                            isLockoutDurationSearchRequired = true;
                        }
                        break;
                    case OSType.Windows7:
                    case OSType.Windows2008_R2:
                        Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain OSType = " + OSType.Windows7.ToString());
                        isLockoutDurationSearchRequired = true;
                        break;
                }

                if (isLockoutDurationSearchRequired)
                {
                    // lockoutDuration is read from the domain in whole minutes; a missing
                    // attribute leaves 0.
                    int lockoutduration = 0;
                    TimeSpan? lockoutdurationTimeSpan = QuaberioADUtilities.GetTimeSpanFromInteger8(domainEntry, "lockoutDuration");
                    if (lockoutdurationTimeSpan.HasValue)
                    {
                        int? lockoutdurationInt = ConvertTimeSpanToMinutes(lockoutdurationTimeSpan);
                        if (lockoutdurationInt.HasValue)
                            lockoutduration = lockoutdurationInt.Value;
                        Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain lockoutduration = " + lockoutduration);
                    }

                    if (lockoutduration > 0)
                    {
                        // Accounts whose lockoutTime is at or after now minus the duration are
                        // still within their lockout. With a 30-minute duration at 10:00 local
                        // time, the bound is the file time of 09:30 converted to UTC by
                        // ToFileTimeUtc.
                        long lockoutDurationFileTime = DateTime.Now.AddMinutes(-lockoutduration).ToFileTimeUtc();

                        directorySearcher.Filter = "(&(objectCategory=person)(objectClass=user) (userAccountControl:1.2.840.113556.1.4.803:=16384) (lockoutTime>=" + lockoutDurationFileTime + "))";
                    }
                    else
                    {
                        // With a zero duration, only the mask is filtered, and each hit is checked
                        // with IsAccountLocked below. A negative duration matches neither branch
                        // below, so nothing is added.
                        directorySearcher.Filter = "(&(objectCategory=person)(objectClass=user) (userAccountControl:1.2.840.113556.1.4.803:=16384))";
                    }

                    if (lockoutduration > 0)
                    {
                        #region For each item in userList

                        using (SearchResultCollection userList = directorySearcher.FindAll())
                        {
                            foreach (SearchResult user in userList)
                            {
                                userDirectoryEntry = user.GetDirectoryEntry();

                                string samAccountName = QuaberioADUtilities.GetSamAccountName(userDirectoryEntry);

                                Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain Account = " + samAccountName);

                                // Within the time bound, every hit is taken as locked without an
                                // IsAccountLocked check.
                                currentlyLockedOutUsers.Add(samAccountName, QuaberioADUtilities.GetLockoutTimeFromUserEntry(userDirectoryEntry));
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        if (lockoutduration is 0)
                        {
                            #region For each item in userList

                            using (SearchResultCollection userList = directorySearcher.FindAll())
                            {
                                foreach (SearchResult user in userList)
                                {
                                    userDirectoryEntry = user.GetDirectoryEntry();

                                    if (!user.Properties.Contains("lockoutTime"))
                                        continue;
                                    string samAccountName = QuaberioADUtilities.GetSamAccountName(userDirectoryEntry);
                                    // The zero-duration filter has no time bound, so each hit is
                                    // added only if IsAccountLocked confirms the lock.
                                    bool isAccountLocked = QuaberioADUtilities.IsAccountLocked(userDirectoryEntry);
                                    Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain userLockoutTime = " + isAccountLocked);

                                    if (isAccountLocked)
                                    {
                                        Tracer.Log("GetCurrentlyLockedOutUsersInfoForThisDomain Account = " + samAccountName);

                                        currentlyLockedOutUsers.Add(samAccountName, QuaberioADUtilities.GetLockoutTimeFromUserEntry(userDirectoryEntry));
                                    }
                                }
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("GetCurrentlyLockedOutUsersInfoForThisDomain", ex);
            }

            Tracer.LogExit(currentlyLockedOutUsers.Count);
            return currentlyLockedOutUsers;
        }

        /// <summary>
        /// Gets the dc _ site_ name from dc name.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <param name="dcName">Name of the dc.</param>
        /// <returns></returns>
        private static string GetDcSiteNameFromDcName(Domain domain, string dcName)
        {
            Tracer.LogEntrace(domain.Name, dcName);
            string siteName = string.Empty;

            try
            {
                // Rebuilds the full name that the DC list uses: DC1 with domain corp.local becomes
                // DC1.corp.local, while a name that already contains the domain is kept. Names are
                // then compared ignoring case, and no match leaves the site empty.
                if (!dcName.Contains(domain.Name))
                    dcName = dcName + "." + domain.Name;

                foreach (DomainController controller in domain.DomainControllers)
                {
                    try
                    {
                        // The first DC whose name matches supplies the site. An error while
                        // reading one controller is logged, and the search moves on to the next
                        // one.
                        if (controller.Name.Equals(dcName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            Console.WriteLine(controller.SiteName);
                            siteName = controller.SiteName;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        ErrorLog.UpdateErrorDetails("GetDcSiteNameFromDcName 0", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("GetDcSiteNameFromDcName 1", ex);
            }

            Tracer.LogExit(siteName);
            return siteName;
        }

        /// <summary>
        /// Unlocks the user account.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="domainEntry">The domain entry.</param>
        /// <param name="userName">Name of the user.</param>
        /// <returns></returns>
        private static bool UnlockUserAccount(string domainName, DirectoryEntry domainEntry, string userName)
        {
            Tracer.LogEntrace(domainName, domainEntry.Path, userName);
            bool isUnLocked = false;

            try
            {
                // The same directory write as in the list unlock. If any step throws, it logs the
                // error and returns false, so callers leave the DB record as Locked.
                DirectoryEntry userDirectoryEntry = QuaberioADUtilities.GetDirectoryEntryFromUserName(domainEntry, userName);
                userDirectoryEntry.Properties["lockoutTime"].Value = 0;
                userDirectoryEntry.CommitChanges();
                userDirectoryEntry.Close();
                userDirectoryEntry.Dispose();
                isUnLocked = true;
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("UnlockUserAccount", ex);
            }

            Tracer.LogExit(isUnLocked);
            return isUnLocked;
        }

        /// <summary>
        /// Converts the time span to minutes.
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        /// <returns></returns>
        private static int? ConvertTimeSpanToMinutes(TimeSpan? timeSpan)
        {
            Tracer.LogEntrace(timeSpan.Value.ToString());

            if (timeSpan.HasValue)
            {
                // Counts whole minutes only; seconds and smaller units are dropped. For example, 1
                // day, 2 h, 30 min and 45 s gives 1440 + 120 + 30 = 1590.
                int result = timeSpan.Value.Days * 24 * 60 + timeSpan.Value.Hours * 60 + timeSpan.Value.Minutes;

                Tracer.LogExit("result = " + result);
                return result;
            }

            Tracer.LogExit("null");
            return null;
        }

        /// <summary>
        /// Gets the locked out users table form list of locked out users.
        /// </summary>
        /// <param name="lstLockoutUserDetail">The locked out users List.</param>
        /// <returns></returns>
        private static DataTable GetLockoutTableFromLstOfLockoutUserDetail(List<LockoutUserDetail> lstLockoutUserDetail)
        {
            Tracer.LogEntrace(lstLockoutUserDetail.Count);

            DataTable lockoutTable = new DataTable();

            // Column order must match the values passed to Rows.Add below. Every column holds
            // strings, and lID carries the stored row ID that the lookup and unlock methods take.
            lockoutTable.Columns.Add("Account Name");
            lockoutTable.Columns.Add("Display Name");
            lockoutTable.Columns.Add("Domain Controller");
            lockoutTable.Columns.Add("Site Name");
            lockoutTable.Columns.Add("Lockout Time");
            lockoutTable.Columns.Add("Lockout Duration (Minutes)");
            lockoutTable.Columns.Add("Time to Unlock (Minutes)");
            lockoutTable.Columns.Add("Lockout Threshold");
            lockoutTable.Columns.Add("lID");

            string samAccountName = string.Empty;
            string displayName = string.Empty;
            string dcName = string.Empty;
            string siteName = string.Empty;
            string lockoutTime = string.Empty;
            string lockoutDuration = string.Empty;
            string timeRemainingToUnlock = string.Empty;
            string lockoutThreshold = string.Empty;
            string lockedItemId = string.Empty;

            if (0 < lstLockoutUserDetail.Count)
            {
                // Sorts newest lockout first. Every detail must have a lockoutTime here, because
                // Value is read without a check.
                lstLockoutUserDetail.Sort((x, y) => DateTime.Compare(y.lockoutTime.Value, x.lockoutTime.Value));

                foreach (LockoutUserDetail lockoutUserDetail in lstLockoutUserDetail)
                {
                    samAccountName = lockoutUserDetail.samAccountName;
                    displayName = lockoutUserDetail.displayName;
                    dcName = lockoutUserDetail.dcName;
                    siteName = lockoutUserDetail.siteName;
                    lockoutTime = string.Empty;
                    lockoutDuration = string.Empty;
                    timeRemainingToUnlock = string.Empty;
                    lockoutThreshold = string.Empty;

                    if (lockoutUserDetail.lockoutTime.HasValue)
                        lockoutTime = lockoutUserDetail.lockoutTime.Value.ToLocalTime().ToString();

                    if (lockoutUserDetail.lockoutDuration.HasValue)
                        lockoutDuration = lockoutUserDetail.lockoutDuration.ToString();

                    // Only a detail that carries timeRemainingToUnlock gets it formatted by
                    // FormatStringForTimeSpan.
                    if (lockoutUserDetail.timeRemainingToUnlock.HasValue)
                        timeRemainingToUnlock = FormatStringForTimeSpan(lockoutUserDetail.timeRemainingToUnlock.Value);

                    if (lockoutUserDetail.lockoutThreshold.HasValue)
                        lockoutThreshold = lockoutUserDetail.lockoutThreshold.ToString();

                    lockedItemId = lockoutUserDetail.lockedItemId.ToString();

                    // The values are added positionally, in the same order as the columns defined
                    // above.
                    lockoutTable.Rows.Add(samAccountName, displayName, dcName, siteName, lockoutTime, lockoutDuration, timeRemainingToUnlock, lockoutThreshold, lockedItemId);
                }
            }

            Tracer.LogExit(lockoutTable.Rows.Count);
            return lockoutTable;
        }

        /// <summary>
        /// Formats the string for timespan.
        /// </summary>
        /// <param name="span">The span.</param>
        /// <returns></returns>
        private static string FormatStringForTimeSpan(TimeSpan span)
        {
            Tracer.LogEntrace(span.ToString());
            string formattedString = string.Empty;

            string[] timeStringArray = new string[] { "\0", };
            // Splits the TimeSpan text on the null character and keeps the first piece. The second
            // piece is appended after a dot only if it exists and itself contains a dot.
            string[] spanArray = span.ToString().Split(timeStringArray, StringSplitOptions.RemoveEmptyEntries);

            formattedString = spanArray[0];
            if (1 < spanArray.Count() && spanArray[1].Contains("."))
                formattedString = formattedString + "." + spanArray[1];

            Tracer.LogExit(formattedString);
            return formattedString;
        }
    }
}
