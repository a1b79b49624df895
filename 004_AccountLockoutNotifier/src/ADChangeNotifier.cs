/*
 * Keeps one change-notification subscription per domain controller across every configured scope.
 * When a change arrives it checks whether the changed user is locked out and, if so, finds the
 * originating controller and records the lockout. StartRegisteringDcsForADNotification walks each
 * scope's controllers, opens an LDAP connection to each, registers a subtree notifier on the
 * default naming context and adds it to the shared static lstNotifier. Any controller that throws
 * during this is written to the NotifyRegistrationFailedDCs table. An hourly timer then runs
 * RegisterADNotifyRegistrationFailedDcs under a writer lock: it pings each stored controller,
 * registers it again if it answers, and deletes its row only on success. All state is static and
 * the timer is null until Start runs, so Start must come before the timer fires or Stop is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Timers;

using ElreVan;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;

using GalneTro;

using System.Runtime.CompilerServices;

namespace AccountLockoutNotifier
{
    /// <summary>
    /// Static holder for the live notifiers, the retry timer and the database bookkeeping for
    /// controllers that could not be registered.
    /// </summary>
    public class ADChangeNotifier
    {
        #region Variables

        /// <summary>
        /// Stays null until StartRegisteringDcsForADNotification creates it; the elapsed handler
        /// and StopRegisteringDcsForADNotification both dereference it.
        /// </summary>
        private static System.Timers.Timer timerRegisteringDcsForADNotification = null;
        /// <summary>
        /// Only ever taken in writer mode, by the elapsed handler, so two elapsed events can never
        /// run the retry pass at the same moment.
        /// </summary>
        private static ReaderWriterLock rwlRegisteringDcsForADNotification = new ReaderWriterLock();

        /// <summary>
        /// Every notifier currently registered. IsAlreadyRegistered matches entries by
        /// case-sensitive comparison of domain, root controller and controller names, so every
        /// notifier must be created with lowercased names.
        /// </summary>
        static List<ElreVanADChangeNotifier> lstNotifier = new List<ElreVanADChangeNotifier>();

        #endregion

        #region Timer intervals

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void timerRegisteringDcsForADNotification_Elapsed(object sender, ElapsedEventArgs e)
        {
            //Get into Writer's lock so that only one re-registration of failed DCs runs at a time
            Tracer.LogEntrace();
            // A timeout of -1 waits without limit, so a second elapsed event blocks here until the
            // running pass releases the lock.
            rwlRegisteringDcsForADNotification.AcquireWriterLock(-1);
            // System.Timers.Timer raises Elapsed on thread-pool threads. Disabling it stops
            // further events from queuing up behind the lock while a slow retry pass, with pings
            // and LDAP binds, is still running.
            timerRegisteringDcsForADNotification.Enabled = false;

            // RegisterADNotifyRegistrationFailedDcs catches its own exceptions, so control always
            // reaches the re-enable and the lock release below.
            RegisterADNotifyRegistrationFailedDcs();

            // Re-enabling restarts the full one-hour countdown from the end of this pass, not from
            // when it began.
            timerRegisteringDcsForADNotification.Enabled = true;
            rwlRegisteringDcsForADNotification.ReleaseWriterLock();

            Tracer.LogExit();
        }

        #endregion

        #region  Register and Unregister Notifications

        /// <summary>This method registers (which are scoped) for lockout notifications. 
        /// We read DomainName, Root domain controller to connect, </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartRegisteringDcsForADNotification()
        {
            // Reads every scope, registers a notifier per controller and records the controllers
            // that fail. The later hourly pass retries them from the database.
            Tracer.LogEntrace();

            // This outer handler only sees failures outside the per-controller try, such as
            // reading the scope list or building DomainUtilities. Such a failure ends the whole
            // pass, and scopes not yet reached get no notifiers.
            try
            {
                //Get the list of scopes from the configuration
                List<ScopeDetails> lstSD = ScopeConfiguration.GetAllScopeDetailsAsList();

                foreach (ScopeDetails sd in lstSD)
                {
                    // One DomainUtilities per scope, disposed when that scope's controllers have
                    // all been handled.
                    using (DomainUtilities du = new
                        DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(sd)
                            , sd))
                    {
                        // This entry supplies the default naming context used as the notification
                        // base. It is also handed to every notifier, which later uses it to look
                        // up the changed user.
                        DirectoryEntry de = du.domain.GetDirectoryEntry();

                        //Get all the DCs' as list to register for AD Notification
                        //Waiting for response usually will be very large, so not using Async requests
                        List<string> lstDomainDCs = du.GetDcsAsListFromDomain();

                        // When the domain returns no controllers, the scope's root controller is
                        // stored as failed. The retry pass fetches the whole controller list
                        // whenever the failed name equals the root, so the full domain can still
                        // be registered later.
                        if (lstDomainDCs.Count == 0)
                        {
                            UpdateADNotifyRegistrationFailedDCs(sd.DomainName
                                , sd.DomainController, sd.DomainController
                                , sd.UserName, sd.Password);
                        }
                        else
                        {

                            #region 'Get DCs to Use' Categorization - SharePath/NSPath

                            //Get "Domain-Controllers" to use for this domain (based upon NFS/SMB/ALL)
                            List<string> lstDomainControllersToUse 
                                = DomainControllersSettings
                                    .GetDomainControllersToUse(sd.DomainName);

                            #endregion

                            // Each controller is handled on its own; an exception here records
                            // only that controller and the loop moves on.
                            foreach (string domainDC in lstDomainDCs)
                            {
                                #region Register Notifications (based upon UseDCType - SharePath/NSPath)

                                try
                                {
                                    #region Register Notifications

                                    if (lstDomainDCs.Contains(domainDC))
                                    //as we need to registre for all the DCs and track
                                    //As filtering will be taken care at the TreeView and Account Unlock Side
                                    {
                                        Console.WriteLine(domainDC);

                                        // Building an LdapConnection does not contact the server.
                                        // An unreachable controller or a bad credential shows up
                                        // at the first LDAP operation and lands in the catch
                                        // below.
                                        LdapConnection ldapConn = CreateConnection(domainDC, sd.UserName
                                            , sd.Password);
                                        // Indexing [0] throws if the entry has no default naming
                                        // context value. The catch then records this controller as
                                        // failed.
                                        string filter = de.Properties[DirectoryAttributes.DefaultNamingContext][0].ToString();

                                        bool isRootDc = false;
                                        // Case-insensitive, so "DC1.Corp.Local" configured as root
                                        // matches "dc1.corp.local" returned by the domain.
                                        if (sd.DomainController.Equals(domainDC
                                            , StringComparison.InvariantCultureIgnoreCase))
                                            isRootDc = true;

                                        Tracer.LogEntrace(domainDC, isRootDc);
                                        // Domain, root and controller names are lowercased here
                                        // because IsAlreadyRegistered compares them
                                        // case-sensitively against lowercased arguments.
                                        ElreVanADChangeNotifier notifier 
                                            = new ElreVanADChangeNotifier(ldapConn
                                                , de
                                                , sd.DomainName.ToLower()
                                                , sd.DomainController.ToLower()
                                                , domainDC.ToLower()
                                                , isRootDc
                                                , sd.UserName
                                                , sd.Password
                                                , lstDomainDCs);
                                        // Subtree scope means changes to any object below the
                                        // naming context raise ObjectChanged, not just user
                                        // objects; the handler filters them.
                                        notifier.Register(filter, System.DirectoryServices.Protocols.SearchScope.Subtree);
                                        // The handler is attached after Register returns, so a
                                        // Register that throws leaves no handler and no list entry
                                        // behind.
                                        notifier.ObjectChanged += notifier_ObjectChanged;
                                        // Adding to the shared list is what lets the unregister
                                        // and retry paths find and dispose this notifier later.
                                        lstNotifier.Add(notifier);
                                    }
                                    else
                                    {
                                        UpdateADNotifyRegistrationFailedDCs(sd.DomainName
                                        , sd.DomainController, domainDC
                                        , sd.UserName, sd.Password);
                                    }

                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    // The exception is logged and the controller stored with the
                                    // scope's credentials, so the hourly pass can retry it with
                                    // the same account.
                                    Tracer.LogException(ex);

                                    UpdateADNotifyRegistrationFailedDCs(sd.DomainName
                                    , sd.DomainController, domainDC
                                    , sd.UserName, sd.Password);
                                }

                                #endregion
                            } // foreach ends here
                        } // else ends here
                    }
                }

                //Add a timer of 60 minutes, one for all the scopes
                //The timer is disabled while the failed DCs are re-registered and enabled again afterwards
                //Each DC in ADNotifyRegistrationFailedDCs that answers a ping is registered again
                //and removed from ADNotifyRegistrationFailedDCs once it is successfully registered.
                timerRegisteringDcsForADNotification = new System.Timers.Timer(60 * 60 * 1000);
                // 60 * 60 * 1000 = 3,600,000 ms, one hour. AutoReset is left at its default,
                // so the handler fires every hour until disabled.
                timerRegisteringDcsForADNotification.Elapsed +=
                    new ElapsedEventHandler(timerRegisteringDcsForADNotification_Elapsed);
                // Start begins the first countdown; the first retry pass runs one hour after
                // this call, not immediately.
                timerRegisteringDcsForADNotification.Start();
            }
            catch (Exception ex)
            {
                // Logged only, not rethrown, so a caller of Start cannot tell a partial
                // registration from a full one.
                Tracer.LogException(ex);
            }

            Tracer.LogExit();
        }

        /// <summary> This method stops registering ADChanges for each Domain and Domain Controller </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StopRegisteringDcsForADNotification()
        {
            // Requires StartRegisteringDcsForADNotification to have run first; otherwise the timer
            // field is still null.
            Tracer.LogEntrace();

            // Disabling before Dispose stops new elapsed events from being raised. A pass already
            // running continues to completion.
            timerRegisteringDcsForADNotification.Enabled = false;
            timerRegisteringDcsForADNotification.Dispose();
            rwlRegisteringDcsForADNotification = null;

            //Suppose a service failure happens in middle of ADNotificationFailedDCStore
            //Service recreates in next when it starts and so, our application needn't clear
            //before registering for notifications

            Tracer.LogExit();
        }

        /// <summary> This method registers ADChanges for each Domain and Domain Controller from DB </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterADNotifyRegistrationFailedDcs()
        {
            // Retry pass, run hourly by the timer under the writer lock. It pings each stored
            // failed controller and registers it again when it answers.
            Tracer.LogEntrace();

            try
            {
                // The scope list is read again on every pass, so a configuration change is picked
                // up without a restart.
                List<ScopeDetails> lstSD = ScopeConfiguration.GetAllScopeDetailsAsList();

                foreach (ScopeDetails sd in lstSD)
                {
                    //Get DCs(including RootDC)  which were got failure while making Registration for AD Notification
                    List<NotifyRegistrationFailedDC> lstRegistrationFailedDcs = GetADNotifyRegistrationFailedDcs(sd.DomainName);

                    // GetADNotifyRegistrationFailedDcs returns an empty list for an unknown
                    // domain, so such a scope simply has nothing to iterate.
                    if (lstRegistrationFailedDcs != null)
                    {
                        foreach (NotifyRegistrationFailedDC failureDC in lstRegistrationFailedDcs)
                        {
                            #region Re-Register Failed Notifications (UseDCType - SharePath/NSPath)

                            // A fresh DomainUtilities is built for every failed row and disposed
                            // once that row has been handled.
                            using (DomainUtilities du = new
                                DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(sd)
                                    , sd))
                            {
                                DirectoryEntry de = du.domain.GetDirectoryEntry();

                                List<string> lstDCToRegister = new List<string>();
                                string failedDCName = failureDC.DCName;
                                // Only the text "Reachable", compared case-insensitively,
                                // moves on to registration. Any other status leaves the row
                                // untouched for the next hourly pass.
                                string pingStatus = IPUtilities.PingMachineStatus(failedDCName);

                                //Check if that DC was initially made a Registration from our Account Unlocking tool
                                //Do this only if that failed DC is up now
                                if ("Reachable".Equals(pingStatus
                                    , StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // A stored root controller is how startup records an empty
                                    // controller list, so in that case every controller in the
                                    // domain is tried, not just the root.
                                    if (failedDCName.Equals(sd.DomainController
                                        , StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        //In this case we need to TryRegister against MEDs too, so get MED DCs too
                                        lstDCToRegister = du.GetDcsAsListFromDomain();
                                    }
                                    else
                                    {
                                        //Register only for this failure DC as it is not RootDC
                                        //since in our DomainUtilities.GetDcs...() we'll also add RootDC
                                        //which is needless of course. we can skip that iteration
                                        //if we manage to get it again (214DCs).
                                        lstDCToRegister.Add(failedDCName);
                                    }

                                    #region 'Get DCs to Use' Categorization - SharePath/NSPath
                                    //Get "Domain-Controllers" to use for this domain (based upon NFS/SMB/ALL)
                                    List<string> lstDomainControllersToUse
                                        = DomainControllersSettings
                                            .GetDomainControllersToUse(sd.DomainName);
                                    #endregion

                                    #region Register Notifications  (based upon UseDCType - SharePath/NSPath)
                                    // Each candidate gets its own try, so one failing controller
                                    // does not stop the others in the same row's list.
                                    foreach (string dcToRegister in lstDCToRegister)
                                    {
                                        try
                                        {
                                            // Candidates missing from the configured set for this
                                            // domain are skipped silently. Their rows are neither
                                            // removed nor updated.
                                            if (lstDomainControllersToUse.Contains(dcToRegister))
                                            {
                                                #region  Register Notifications

                                                // The same connection and naming-context steps as
                                                // startup; see the notes in
                                                // StartRegisteringDcsForADNotification.
                                                LdapConnection ldapConn = CreateConnection(dcToRegister, sd.UserName
                                                    , sd.Password);
                                                string filter = de.Properties[DirectoryAttributes.DefaultNamingContext][0].ToString();

                                                bool isRootDc = false;
                                                if (sd.DomainController.Equals(dcToRegister
                                                    , StringComparison.InvariantCultureIgnoreCase))
                                                    isRootDc = true;

                                                //For checking whether this DC was already registered newly
                                                //what if a DC registering in this foreach has already been registered
                                                //let's check if a notifier exists in current scope for this DC
                                                #region Check if registered already and unregister
                                                ElreVanADChangeNotifier newNotifier = null;
                                                // An existing notifier for the same lowercased
                                                // domain, root and controller is removed and
                                                // disposed, and then replaced below. This only
                                                // happens when the candidate is the controller named
                                                // by the failed row itself; any other registered
                                                // candidate keeps its notifier and is skipped.
                                                if (IsAlreadyRegistered(sd.DomainName.ToLower()
                                                        , sd.DomainController.ToLower()
                                                        , dcToRegister.ToLower(), out newNotifier)
                                                    && failedDCName.Equals(dcToRegister
                                                            , StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    lstNotifier.Remove(newNotifier);
                                                    newNotifier.Dispose();
                                                }
                                                else if (newNotifier != null)
                                                    continue;
                                                #endregion

                                                // The list passed here is the candidate list for
                                                // this row: a single controller for a non-root row,
                                                // or the whole domain for a root row.
                                                ElreVanADChangeNotifier notifier
                                                    = new ElreVanADChangeNotifier(ldapConn
                                                        , de
                                                        , sd.DomainName.ToLower()
                                                        //Domain name should be name says question
                                                        //Case Sensitivity
                                                        //Mapstore user name is with lower case
                                                        , sd.DomainController.ToLower()
                                                        , dcToRegister.ToLower()
                                                        , isRootDc
                                                        , sd.UserName
                                                        , sd.Password
                                                        , lstDCToRegister);
                                                // If Register throws, nothing below runs, so the row
                                                // stays in the table and the controller is retried
                                                // next hour.
                                                notifier.Register(filter, System.DirectoryServices.Protocols.SearchScope.Subtree);
                                                notifier.ObjectChanged += notifier_ObjectChanged;
                                                // Added to the shared list before the database row
                                                // is deleted. A failure in the deletion therefore
                                                // leaves a working notifier plus a stale row, which
                                                // the next pass replaces through the check above.
                                                lstNotifier.Add(notifier);

                                                //This is successfully registered, so delete from DB
                                                RemoveSuccessfullyRegisteredDcs(sd.DomainName.ToLower(), dcToRegister);

                                                //Get logging
                                                Console.WriteLine("\tRE-REGISTERED ProblemDC for ADChangeNotify!... :-)\t"
                                                    + dcToRegister);

                                                #endregion
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Per-candidate failures are logged only; the row
                                            // remains for the next pass.
                                            Tracer.LogException(ex);
                                        }
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-candidate try, such as reading the scope list
                // or the database, and ends this pass.
                Tracer.LogException(ex);
            }

            Tracer.LogExit();
        }

        /// <summary> This method unregisters ADChanges for each Domain and Domain Controller selected by user from LCCA </summary>
        /// <param name="domainName"> domain name for which un-registration started </param>
        /// <param name="lstDcs"> list of DCs to be unregistered from Scope </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnregisteringDcFromADNotification(string domainName, List<string> lstDcs)
        {
            // lstDcs must not be null, because its Count is read before anything else.
            Tracer.LogEntrace(domainName, lstDcs.Count);

            // The scope is found from the domain name as passed in. Its root controller and
            // credentials are then used for both the lookup and the database record.
            ScopeDetails sd = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
            using (DomainUtilities du = new
                DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(sd)
                    , sd))
            {
                // The full controller list is fetched once and shrunk as each requested controller
                // is handled in the loop below.
                List<string> lstDomainControllers = du.GetDcsAsListFromDomain();

                ElreVanADChangeNotifier notifier;
                foreach (string dcToUnregister in lstDcs)
                {
                    notifier = null;
                    // A registered notifier is removed from the shared list and disposed before
                    // its controller is written to the failed table with the scope's credentials.
                    if (IsAlreadyRegistered(sd.DomainName.ToLower(), sd.DomainController.ToLower(), dcToUnregister.ToLower(), out notifier))
                    {
                        lstNotifier.Remove(notifier);
                        notifier.Dispose();

                        UpdateADNotifyRegistrationFailedDCs(domainName
                            , sd.DomainController, dcToUnregister, sd.UserName, sd.Password);
                    }

                    // List.Remove uses exact, case-sensitive string equality, so the name must
                    // match the casing returned by the domain.
                    if (lstDomainControllers.Contains(dcToUnregister))
                        lstDomainControllers.Remove(dcToUnregister);

                    // The inner loop runs only while other controllers are left in the domain
                    // list; each of them without a notifier is stored as failed, for the hourly
                    // pass to register.
                    if (0 < lstDomainControllers.Count)
                    {
                        foreach (string dcToReRegisterWithRemainingAssignedDCs in lstDomainControllers)
                        {
                            if (!IsAlreadyRegistered(sd.DomainName.ToLower(), sd.DomainController.ToLower(), dcToReRegisterWithRemainingAssignedDCs.ToLower(), out notifier))
                            {
                                UpdateADNotifyRegistrationFailedDCs(domainName
                                    , sd.DomainController, dcToReRegisterWithRemainingAssignedDCs, sd.UserName, sd.Password);
                            }
                        }
                    }
                }
            }

            Tracer.LogExit();
        }

        #endregion


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void notifier_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
           
            // The sender is the notifier that raised the event; its domain entry and names drive
            // the lookup below.
            ElreVanADChangeNotifier notifier = (ElreVanADChangeNotifier)sender;
            //Check to see if the users account is locked and act accordingly.
            SearchResultEntry result = (SearchResultEntry)e.Result;
            string distinguishedName = result.DistinguishedName;
            try
            {

                string domainName = notifier._domainName;
                // The changed object's DN is resolved through the notifier's domain entry. A null
                // result, for example for an object that is not a user, ends handling with no
                // action.
                DirectoryEntry entry = QuaberioADUtilities.GetUserDirectoryEntryFromDN(notifier._domainEntry
                    , distinguishedName);

                if (entry != null)
                    if (QuaberioADUtilities.IsAccountLocked(entry))
                    {
                        Console.WriteLine("User Locked Out.. Calling Notify... DC of update {0} and User =  {1}"
                            , notifier._dcName, distinguishedName);
                        // The notifier stores its domain name lowercased, so the scope lookup
                        // receives the lowercased form.
                        ScopeDetails sd = ScopeConfiguration.GetScopeDetailsFromDomainName(notifier._domainName);
                        using (DomainUtilities du = new
                                DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(sd)
                                    , sd))
                        {
                            #region Variable at AccountLockoutAnalyzer.cs.CheckLockout...

                            // These defaults are overwritten through ref by the analyzer; they are
                            // only read when it returns true.
                            string originatedDc = string.Empty;
                            string userName = string.Empty;
                            DateTime badPasswordTime = DateTime.MinValue;
                            //something reall to determine which of the registered DC raised the notification
                            //I am writing new method if not to sacrifice efficiency, sacrificing memory
                            //This method will return o'ed DC and user name...in those for on of the Noti...is
                            //raised and this method will be called.
                            #endregion

                            if (ElreVanAccountLockoutAnalyzer.CheckLockoutOriginatedDCForThisUser(du, entry, notifier._dcName
                                , ref originatedDc, ref userName, ref badPasswordTime))
                            {
                                // The detail is built from the originating controller, user name
                                // and bad-password time found above, then recorded against this
                                // user's DN.
                                LockoutUserDetail ludSelected = ElreVanAccountLockoutAnalyzer.GetLockoutUserDetailForThisUser(du
                                    , entry, originatedDc, userName, badPasswordTime);
                                //Call Notifyers method call... - for this method so that GUI and database can be updated with
                                //lockout details
                                ElreVanAccountLockoutAnalyzer.UpdateLockedAccount(domainName, ludSelected, distinguishedName);
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                // Logged, traced with the DN and written to the error log, but not rethrown, so
                // one bad event does not reach the notifier's caller.
                Tracer.LogException(ex);
                Tracer.Log("Error happened getting notification for DN of user:{0} "
                    , distinguishedName);
                ErrorLog.UpdateErrorDetails("notifier_ObjectChanged for AD Change DN of user", ex);
            }
        }

        #region Private helper methods

        /// <summary> This method connects to the domain controller </summary>
        /// <param name="dcName"> Domain Controller to bind to </param>
        /// <param name="userName"> User name for impersonation </param>
        /// <param name="securePassword"> Password of user </param>
        /// <returns> Ldap connection to the domain controller </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static LdapConnection CreateConnection(string dcName, string userName, SecureString securePassword)
        {
            // Builds, but does not open, a version 3 LDAP connection to a single controller using
            // Negotiate authentication.
            Tracer.LogEntrace(dcName, userName);

            LdapConnection ldapConnection = new LdapConnection(dcName);
            ldapConnection.SessionOptions.ProtocolVersion = 3;
            ldapConnection.AuthType = AuthType.Negotiate;

            // Explicit credentials are set when a user name or a password is given. With neither,
            // Credential stays unset and Negotiate authenticates as the identity the process runs
            // under.
            if (!string.IsNullOrEmpty(userName) || securePassword != null)
            {
                // NetworkCredential here takes a plain string, so the SecureString is converted
                // before it is passed in.
                string password = SecureStringUtil
                .GetPasswordStringFromSecureString(securePassword);

                NetworkCredential credential = new NetworkCredential(userName
                    , password);
                ldapConnection.Credential = credential;
            }

            Tracer.LogExit();
            return ldapConnection;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAlreadyRegistered(string domainName, string rootDC, string dcName, out ElreVanADChangeNotifier registeredControl)
        {
            // Linear search of the shared list for the notifier matching all three names. The
            // first match is returned through the out parameter.
            Tracer.LogEntrace(domainName, rootDC, dcName);

            bool result = false;
            registeredControl = null;

            foreach (ElreVanADChangeNotifier notifier in lstNotifier)
            {
                // string.Equals is ordinal and case-sensitive, which is why every caller
                // lowercases the domain, root and controller names first.
                if (notifier._domainName.Equals(domainName)
                    && notifier._rootDCName.Equals(rootDC)
                    && notifier._dcName.Equals(dcName))
                {
                    registeredControl = notifier;
                    result = true;
                    break;
                }
            }

            Tracer.LogExit(result);
            return result;
        }

        /// <summary> This method escapes the characters which have a special meaning in an LDAP filter value </summary>
        /// <param name="value"> Value to be placed in an LDAP filter </param>
        /// <returns> Escaped value </returns>
        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty input is returned as it is, without building anything.
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                // Each filter-special character becomes a backslash plus its two-digit hex code,
                // so "a*(b)" turns into "a\2a\28b\29". The backslash itself is escaped too, so
                // characters already in the value are never read as escape sequences.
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

        #endregion


        #region UnlockAllUsersInTheComputer

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList GetADGroupUsers(string groupName)
        {
            // Collects the member DNs of the named group and sets the lockouttime attribute of
            // each member to 0, which unlocks it, as it goes.
            ArrayList lstResult = new ArrayList();
            string domain = "elrevan.com";
            // The scope is looked up from a fixed domain name rather than from a parameter.
            ScopeDetails sd = ScopeConfiguration.GetScopeDetailsFromDomainName(domain);
            using (DomainUtilities du = new
                DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(sd)
                    , sd))
            {
                DirectorySearcher ds = new DirectorySearcher(du.domain.GetDirectoryEntry());
                // The group name is escaped before it goes into the filter, so characters such as
                // '*' or '(' are matched literally.
                ds.Filter = string.Format("(&(cn= {0}))", EscapeLdapFilterValue(groupName));
                ds.PropertiesToLoad.Add("cn");
                ds.PropertiesToLoad.Add("member");
                // FindOne returns the first match or null; a missing group returns an empty list
                // with no changes made.
                SearchResult sr = ds.FindOne();
                if (sr != null)
                {
                    // Each member DN is added to the result before its entry is looked up and
                    // changed, so the list also holds members whose update later fails.
                    for (int j = 0; j < sr.Properties["member"].Count; j++)
                    {
                        string userDescription = (string)sr.Properties["member"][j];
                        lstResult.Add(userDescription);
                        string username = ActiveDirectoryUtility.GetNameFromDN(userDescription);
                        DirectoryEntry userEntry = QuaberioADUtilities.GetDirectoryEntryFromUserName(du.domain.GetDirectoryEntry()
                            , username);

                        //Unlocking the user
                        userEntry.Properties["lockouttime"].Value = 0;
                        // Each member is committed on its own. An exception here leaves earlier
                        // members changed and later ones untouched, and the method returns no
                        // list.
                        userEntry.CommitChanges();
                        // Closing and disposing each member entry inside the loop releases its
                        // connection before the next member is handled.
                        userEntry.Close();
                        userEntry.Dispose();
                    }
                }
            }

            return lstResult;
        }

        #endregion

        #region Registration - Notifications DCs

        /// <summary> This method updates (adds/edits) the details of DC which has encountered error while registering for AD Notifications </summary>
        /// <param name="domainName"> Domain which has the domain controller </param>
        /// <param name="rootDCName"> Root Domain Controller serving for the domain </param>
        /// <param name="dcName"> Domain Controller which has encoutered error while registering for AD Notifications </param>
        /// <param name="userName"> User under which AD Notification interface is getting registered </param>
        /// <param name="password"> Password of user under which AD Notification interface is getting registered </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateADNotifyRegistrationFailedDCs(string domainName, string rootDCName, string dcName, string userName
            , SecureString password)
        {
            // Upsert keyed on domain and controller name: a controller that fails again has its
            // row updated rather than getting a second row.
            Tracer.LogEntrace(domainName, dcName, rootDCName, userName);
            // One wrapper, and so one data context, per call, disposed when the call ends.
            using (DBWrapper dbw = new DBWrapper())
            {
                QuaberioDBDataContext db = dbw.DB;

                EncryptDecrypt _encryptDecrypt = null;
                string encryptedPassword = string.Empty;
                // An unknown domain name makes the method do nothing at all; no row is written and
                // nothing is logged.
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();

                if (domain != null)
                {
                    // A null password is stored as an empty string; otherwise the plain text is
                    // encrypted with the shared key before it is stored.
                    if (password != null)
                    {
                        _encryptDecrypt = new EncryptDecrypt();
                        encryptedPassword
                            = _encryptDecrypt.Encrypt(SecureStringUtil.GetPasswordStringFromSecureString(password)
                                , EncryptDecrypt.EncryptDecryptKey);
                    }

                    // The lookup uses the exact dcName passed in. Callers pass controller names
                    // both as returned by the domain and as configured, so the casing depends on
                    // the caller.
                    NotifyRegistrationFailedDC failedDC
                        = db.NotifyRegistrationFailedDCs
                            .Where(d => d.DomainId == domain.DomainId && d.DCName == dcName).FirstOrDefault();
                    if (failedDC != null)
                    {
                        failedDC.RootDCName = rootDCName;
                        failedDC.UserName = userName;
                        failedDC.Password = encryptedPassword;
                    }
                    else
                    {
                        failedDC = new NotifyRegistrationFailedDC();
                        failedDC.DomainId = domain.DomainId;
                        failedDC.DCName = dcName;
                        failedDC.RootDCName = rootDCName;
                        failedDC.UserName = userName;
                        failedDC.Password = encryptedPassword;
                        db.NotifyRegistrationFailedDCs.InsertOnSubmit(failedDC);
                    }

                    // A single SubmitChanges covers either the update of an existing row or the
                    // insert of a new one.
                    db.SubmitChanges();
                }
            }
            Tracer.LogExit();
        }

        /// <summary> This method returns the list of NotifyRegistration Failed DCs for a given domain </summary>
        /// <param name="domainName"> Domain name for which the list of failed DCs needs to be retrieved </param>
        /// <returns> List of NotifyRegistration failed DCs in the domain </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<NotifyRegistrationFailedDC> GetADNotifyRegistrationFailedDcs(string domainName)
        {
            // Starts as an empty list, so an unknown domain or no rows yields an empty list, never
            // null.
            List<NotifyRegistrationFailedDC> lstNotifyRegistrationFailedDC = new List<NotifyRegistrationFailedDC>();
            Tracer.LogEntrace(domainName);

            using (DBWrapper dbw = new DBWrapper())
            {
                QuaberioDBDataContext db = dbw.DB;

                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();

                if (domain != null)
                {
                    // ToList runs the query inside the using block, so the rows are loaded before
                    // the wrapper is disposed.
                    lstNotifyRegistrationFailedDC
                        = db.NotifyRegistrationFailedDCs.Where(d => d.DomainId == domain.DomainId).ToList();
                }
                else Tracer.Log("No such Domain available");
            }
            Tracer.LogExit(lstNotifyRegistrationFailedDC.Count);
            return lstNotifyRegistrationFailedDC;
        }

        /// <summary> This method removes the entries of successfully registered DCs from NotifyRegistrationFailedDCs </summary>
        /// <param name="domainName"> Domain of which the entry of DC needs to be removed </param>
        /// <param name="dcName"> Domain Controller of which the entry needs to be removed</param>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RemoveSuccessfullyRegisteredDcs(string domainName, string dcName)
        {
            // Deletes the stored row for one controller after it has been registered again. A
            // missing domain or row leaves the table unchanged.
            Tracer.LogEntrace(domainName, dcName);
            using (DBWrapper dbw = new DBWrapper())
            {
                QuaberioDBDataContext db = dbw.DB;

                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();

                if (domain != null)
                {
                    NotifyRegistrationFailedDC failedDC
                        = db.NotifyRegistrationFailedDCs
                            .Where(d => d.DomainId == domain.DomainId && d.DCName == dcName).FirstOrDefault();

                    // No matching row means nothing is queued, and the SubmitChanges that follows
                    // has no pending changes to send.
                    if (failedDC != null)
                        db.NotifyRegistrationFailedDCs.DeleteOnSubmit(failedDC);

                    db.SubmitChanges();
                }
                else Tracer.Log("No such Domain available");
            }
            Tracer.LogExit();
        }

        #endregion
    }
}
