/*
 * Finds the places on one target computer that may still use a user's credentials and so keep
 * locking the account: services, scheduled tasks, mapped network drives, processes and
 * disconnected sessions. Two static entry points each build a PossibleLockoutSources. The first
 * hands the scope details to each query helper. The second logs on as the scope's admin account
 * through impersonation and queries under that identity. Both first turn the target into a machine
 * name, collect each category's list into a dictionary keyed by category constants, and return a
 * result rather than throwing, logging any error.
 */
using ElreVan.ElreVanSystem;
using ElreVan.ElreVanSystem.Security;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Management;


namespace GalneTro
{
    /// <summary>
    /// Result holder: the target host, the user, a list of found entries per category, and one text
    /// message for disconnected sessions.
    /// </summary>
    [Serializable]
    public class PossibleLockoutSources
    {
        /// <summary>
        /// Keys are CommonVariableConstants category names; each value lists the entries found, or
        /// in the impersonating path may hold a single error message.
        /// </summary>
        public Dictionary<string, List<string>> dictPossibleLockoutSources = new Dictionary<string, List<string>>();
        public string targetHostName = string.Empty;
        public string userName = string.Empty;
        /// <summary>
        /// Holds the helper's text about disconnected sessions, or an exception message when that
        /// query fails in the impersonating path.
        /// </summary>
        public string disConnectedSessionmessage = string.Empty;

        /// <summary>
        /// Remote path that passes scopeDetails to every helper instead of impersonating. All
        /// queries share one try, so the first failure skips the rest. Entries added before it are
        /// kept. If the task scheduler query throws, the result has only the Services key, and its
        /// disconnected-session message stays empty.
        /// </summary>
        static public PossibleLockoutSources GettingPossibleLockoutSourcesForUserInThisMachine(ScopeDetails scopeDetails, string targetHostName, string userName)
        {
            ElreVan.Utilities.Tracer.LogEntrace(scopeDetails.DomainName, userName, targetHostName);
            PossibleLockoutSources possibleLockoutSources = new PossibleLockoutSources();
            Dictionary<string, List<string>> dictPosibleLockoutSources = new Dictionary<string, List<string>>();
            try
            {
                // The target may be given as an IP address; the resolved machine name replaces it
                // and is the name stored and queried.
                targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName, scopeDetails.DomainName);              
                possibleLockoutSources.targetHostName = targetHostName;
                possibleLockoutSources.userName = userName;
                // The DomainUtilities object is disposed when this block ends; here only the
                // mapped-drive query uses its directory entry.
                using (DomainUtilities objDomainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails))
                {
                    // Add throws on a duplicate key; each category is added once to a fresh
                    // dictionary, so that cannot happen here.
                    dictPosibleLockoutSources.Add(CommonVariableConstants.Services, AnalyzerUtilities.GetServicesForThisUserUsingWMI(targetHostName, scopeDetails, userName));
                    dictPosibleLockoutSources.Add(CommonVariableConstants.TaskSchedulers, AnalyzerUtilities.GetSchedulersForThisUser(targetHostName, scopeDetails, userName));
                    using (var mappedDrivesEntry = objDomainUtilities.domain.GetDirectoryEntry())
                        dictPosibleLockoutSources.Add(CommonVariableConstants.MappedNetworkDrives,AnalyzerUtilities.GetMappedDrivesForThisUserUsingWMI(targetHostName, scopeDetails, userName,mappedDrivesEntry));
                    dictPosibleLockoutSources.Add(CommonVariableConstants.Process,AnalyzerUtilities.GetProcessForThisUserUsingWMI(targetHostName, scopeDetails, userName));
                }
                // Runs after the domain object is disposed, and only if all four category queries
                // succeeded.
                possibleLockoutSources.disConnectedSessionmessage = RemoteSessionInformation.GetDisconnectedSessionForThisUser(targetHostName, scopeDetails, userName);
            }
            catch (Exception exception)
            {              
                ElreVan.Utilities.Tracer.LogException(exception);
                ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorInGettingDetailsOfServerAndServiceText, exception);
            }
            // Assigned after the catch so that categories gathered before a failure are still
            // returned.
            possibleLockoutSources.dictPossibleLockoutSources = dictPosibleLockoutSources;
            ElreVan.Utilities.Tracer.LogExit();
            return possibleLockoutSources;
        }

        /// <summary>
        /// Impersonating path. When impersonation fails, the dictionary stays empty and the host
        /// and user fields stay empty strings. Each category has its own try, so one failing query
        /// stores its error and the rest still run. This path collects no Process category.
        /// </summary>
        static public PossibleLockoutSources GettingPossibleLockoutSourcesForUserInThisMachineUsingAPI(ScopeDetails scopeDetails, string targetHostName, string userName)
        {
            ElreVan.Utilities.Tracer.LogEntrace(scopeDetails.DomainName, targetHostName, userName);
            PossibleLockoutSources possibleLockoutSources = new PossibleLockoutSources();
            bool impersonate = false;
            try
            {
                // A null password is logged and replaced by an empty string, so the logon is still
                // attempted.
                string username = IPUtilities.GetResolvedUserName(scopeDetails.UserName);
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                else
                    ElreVan.Utilities.Tracer.Log(LocaleMessages.PasswordOfScopeDetailsNull);
                // Only when this returns true are any queries made under the admin identity.
                impersonate = ElreVan.Utilities.AdvApi32.ImpersonateValidUser(username, scopeDetails.DomainName, password);
                ElreVan.Utilities.Tracer.Log(LocaleMessages.Impersonate, impersonate);
                if (impersonate)
                {
                    Dictionary<string, List<string>> dictPosibleLockoutSources = new Dictionary<string, List<string>>();
                    try
                    {
                        targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName, scopeDetails.DomainName);
                        possibleLockoutSources.targetHostName = targetHostName;
                        possibleLockoutSources.userName = userName;
                        using (DomainUtilities objDomainUtility = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails))
                        {
                            try
                            {
                                // Indexer assignment rather than Add, so the catch below can set
                                // the same key without a duplicate-key error.
                                using (var servicesEntry = objDomainUtility.domain.GetDirectoryEntry())
                                    dictPosibleLockoutSources[CommonVariableConstants.Services] = AnalyzerUtilities.GetServiceWithThisAccountInServer(targetHostName, userName, servicesEntry);
                            }
                            catch (Exception exception)
                            {
                                ElreVan.Utilities.Tracer.LogException(exception);
                                // The exception text becomes the single entry for this category,
                                // so the caller sees the error where the results would be.
                                dictPosibleLockoutSources[CommonVariableConstants.Services] = new List<string>(new string[] { exception.Message });
                                ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorInGettingDetailsOfService, exception);
                            }
                            try
                            {
                                // Unlike the other queries in this path, this helper still gets
                                // scopeDetails; it is the same call used by the remote path.
                                dictPosibleLockoutSources[CommonVariableConstants.TaskSchedulers] = AnalyzerUtilities.GetSchedulersForThisUser(targetHostName, scopeDetails, userName);
                            }
                            catch (Exception exception)
                            {
                                ElreVan.Utilities.Tracer.LogException(exception);
                                dictPosibleLockoutSources[CommonVariableConstants.TaskSchedulers] = new List<string>(new string[] { exception.Message });
                                ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorInGettingDetailsOfTaskScheduler, exception);
                            }                            
                            try
                            {
                                using (var mappedDrivesEntry = objDomainUtility.domain.GetDirectoryEntry())
                                    dictPosibleLockoutSources[CommonVariableConstants.MappedNetworkDrives] = AnalyzerUtilities.GetMappedNetworkDrivesWithThisAccount(targetHostName, userName,mappedDrivesEntry);
                            }
                            catch (Exception exception)
                            {
                                ElreVan.Utilities.Tracer.LogException(exception);
                                dictPosibleLockoutSources[CommonVariableConstants.MappedNetworkDrives] = new List<string>(new string[] { exception.Message });
                                ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorInGettingDetailsOfMappedNetworkDrive, exception);
                            }                            
                            try
                            {
                                // Unlike the remote path, this query runs inside the using block
                                // and has its own error handling.
                                possibleLockoutSources.disConnectedSessionmessage = RemoteSessionInformation.GetDisconnectedSessionForThisUserInThisMachine(targetHostName, userName);
                            }
                            catch (Exception exception)
                            {
                                ElreVan.Utilities.Tracer.LogException(exception);
                                possibleLockoutSources.disConnectedSessionmessage = exception.Message;
                                ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorGettingDisconnectedSessionsInThisMachine, exception);
                            }
                        }                        
                    }
                    catch (Exception exception)
                    {
                        ElreVan.Utilities.Tracer.LogException(exception);
                        ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorInGettingDetailsOfServerAndServiceText, exception);
                    }
                    // Set after the outer catch, so a failure such as in name resolution still
                    // returns whatever categories were gathered.
                    possibleLockoutSources.dictPossibleLockoutSources = dictPosibleLockoutSources;
                }
            }
            catch (Exception exception)
            {
                ElreVan.Utilities.Tracer.LogException(exception);
                ErrorLog.UpdateErrorDetails(LocaleMessages.ErrorGettingPossibleLockoutSourcesForUserInThisMachine, exception);
            }
            finally
            {
                // Runs on every exit, including when impersonation returned false or an exception
                // was thrown.
                ElreVan.Utilities.AdvApi32.UndoImpersonation();
            }

            ElreVan.Utilities.Tracer.LogExit();
            return possibleLockoutSources;
        }

    }
}
