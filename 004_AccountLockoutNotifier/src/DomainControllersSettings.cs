/*
 * Stores and reads per-domain-controller query settings through DBWrapper, keyed by domain name
 * and controller name, and tests whether a controller can be bound over LDAP. Every database
 * method follows the same chain: the DomainDBs row by name, then the Computers row in that domain,
 * then the single DCSettings row for that computer. Each call opens and disposes its own
 * DBWrapper, so no database context is shared between calls. InitialUpdationOfDCSettings seeds
 * rows for every configured scope, the listing methods split controllers by the UseForQuery flag
 * and create any missing row as usable, and the record-id pair stores and returns a per-controller
 * read position with its time. TestingDC wraps TestDomainController, which tries several bind
 * paths in turn and turns the final failure into a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElreVan.Utilities;
using GalneTro;
using ElreVan.ElreVanSystem.Security;
using System.DirectoryServices;
using System.Security;

namespace AccountLockoutNotifier
{
    /// <summary>
    /// Class file for handling domain controller related settings
    /// </summary>
    public class DomainControllersSettings
    {
        /// <summary>
        /// Function file to updtae DC settings table for first time
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public static void InitialUpdationOfDCSettings()
        {
            Tracer.LogEntrace();
            // Each scope is handled on its own: a failure inside the try for one scope is logged
            // and recorded, and the loop moves on to the next scope.
            List<ScopeDetails> scopesList = ScopeConfiguration.GetAllScopeDetailsAsList();
            DomainUtilities domain;
            List<string> dcs;
            bool isInitialDcSettings, isUseForQuery;
            foreach (ScopeDetails scope in scopesList)
            {
                try
                {
                    // The DomainUtilities instance is disposed at the end of each iteration; when
                    // the domain cannot be resolved, domain.domain is null and the scope is
                    // skipped without a log entry.
                    using (domain = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scope), scope))
                    {
                        if (domain.domain != null)
                        {
                            dcs = domain.GetDcsAsListFromDomain();
                            // Passing isInitialDcSettings true makes UpdateDcSettingsInDb add rows
                            // only for controllers that lack one, with UseForQuery true, and leave
                            // the flag of existing rows untouched, so repeated runs keep flags
                            // already stored.
                            isInitialDcSettings = true;
                            isUseForQuery = true;
                            UpdateDcSettingsInDb(domain.domain.Name, dcs, isUseForQuery, isInitialDcSettings);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                    ErrorLog.UpdateErrorDetails(SchedulerConstants.ERROR_INSERT_DC_SETTINGS_INITIAL, ex);
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Function to get list of DCs which can use for query
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <returns>list of DCs which can use for query</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public static List<string> GetDomainControllersToUse(string domainName)
        {
            Tracer.LogEntrace(domainName);
            // Pre-set to an empty list so a failed lookup returns an empty list rather than null;
            // a caller sees the same result for a failure and for a domain with no usable
            // controllers.
            List<string> domainControllers = new List<string>();
            try
            {
                // This read also inserts a DCSettings row with UseForQuery true for any controller
                // of the domain that has none, so each call can write to the database.
                domainControllers = GetDomainControllersFromDB(domainName, true);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails(SchedulerConstants.ERROR_GET_DCS_TO_QUERY, ex);
            }

            Tracer.LogExit(domainControllers.Count);
            return domainControllers;
        }

        /// <summary>
        /// Function to get list of DCs which can not use for query
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <returns>list of DCs which can not use for query</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public static List<string> GetNotToUseDomainController(string domainName)
        {
            Tracer.LogEntrace(domainName);
            List<string> domainControllers = new List<string>();
            try
            {
                // Because missing rows are created as usable, a controller without a row never
                // appears in this list; it shows up only in GetDomainControllersToUse.
                domainControllers = GetDomainControllersFromDB(domainName, false);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails(SchedulerConstants.ERROR_GET_DCS_TO_NOT_QUERY, ex);
            }

            Tracer.LogExit(domainControllers.Count);
            return domainControllers;
        }

        /// <summary>
        /// Function to test connectivity apart from admin UI
        /// </summary>
        /// <param name="domainName">Domain Name</param>
        /// <param name="dcName">Domain Controller Name</param>
        /// <param name="result">Test Results</param> 
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public static bool TestingDC(string domainName, string dcName, out String result)
        {
            Tracer.LogEntrace(domainName, dcName);
            result = string.Empty;
            bool bSucceess = false;
            // On failure, result holds the exception message from the last bind attempt, which is
            // appended after the formatted failure text; on success it is replaced entirely.
            bSucceess = TestDomainController(domainName, dcName, out result);
            if (bSucceess)
                result = String.Format(ErrorPopup.ERROR_TEST_DC_SUCCESS, dcName);
            else
                result = String.Format(ErrorPopup.ERROR_TEST_DC_UNSUCCESS, dcName) + result;
            Tracer.LogExit(bSucceess, result);
            return bSucceess;
        }

        /// <summary>
        /// Function to test the connection to a DC
        /// </summary>
        /// <param name="domainName">Domain Name</param>
        /// <param name="serverName">Server Name</param>
        /// <param name="message">string</param>
        /// <returns>Boolean</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private static bool TestDomainController(string domainName, string serverName, out string message)
        {
            Tracer.LogEntrace(domainName, serverName);
            message = string.Empty;
            bool bRetVal = false;
            DirectoryEntry oDirectoryEntry = null;
            try
            {
                ScopeDetails scopeinfo = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
                    
                    string userName = scopeinfo.UserName; 
                    // The password stays empty when the scope has no stored secure password;
                    // together with an empty user name this selects the default-credential branch
                    // below.
                    string password = string.Empty;
                    if(scopeinfo.Password!=null)
                        password = SecureStringUtil.GetPasswordStringFromSecureString(scopeinfo.Password);

                    // Credentials are used if either the user name or the password is non-empty;
                    // only when both are empty does the code use DirectoryEntry constructors
                    // without credentials, which bind as the process identity.
                    if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    {
                        // First of four attempts in fixed order: port 389 with the domain name as
                        // the path, using the plain user name. Each later attempt runs only if the
                        // one before threw, and the first that reads the property sets bRetVal to
                        // true.
                        oDirectoryEntry = new DirectoryEntry("LDAP://" + serverName + ":389/" + domainName, userName, password, AuthenticationTypes.ServerBind);
                        try
                        {
                            // Bind to the native AdsObject to force authentication.  
                            object obj = oDirectoryEntry.Properties[SchedulerConstants.NAMING_CONTEXT][0].ToString();
                            bRetVal = true;
                        }
                        catch (Exception ex)
                        {
                            Tracer.LogException(ex);
                            if (oDirectoryEntry != null) oDirectoryEntry.Dispose();
                            try
                            {
                                // Second attempt keeps the same path but builds the user name as
                                // userName, then NETBIOS_NAME_FORMAT, then domainName.
                                oDirectoryEntry = new DirectoryEntry("LDAP://" + serverName + ":389/" + domainName, userName + SchedulerConstants.NETBIOS_NAME_FORMAT + domainName, password, AuthenticationTypes.ServerBind);
                                object obj = oDirectoryEntry.Properties[SchedulerConstants.NAMING_CONTEXT][0].ToString();
                                bRetVal = true;
                            }
                            catch (Exception ex1)
                            {
                                Tracer.LogException(ex1);
                                if (oDirectoryEntry != null) oDirectoryEntry.Dispose();
                                try
                                {
                                    // Third attempt drops the port and the domain path and binds
                                    // to the server alone with the plain user name.
                                    oDirectoryEntry = new DirectoryEntry("LDAP://" + serverName, userName, password, AuthenticationTypes.ServerBind);
                                    object obj =oDirectoryEntry.Properties[SchedulerConstants.NAMING_CONTEXT][0].ToString();
                                    bRetVal = true;
                                }
                                catch (Exception ex2)
                                {
                                    Tracer.LogException(ex2);
                                    if (oDirectoryEntry != null) oDirectoryEntry.Dispose();
                                    // Last attempt uses the server alone with the composed user
                                    // name. It has no catch of its own, so its exception reaches
                                    // the outer catch, which sets bRetVal false and keeps only
                                    // this last message; earlier failures appear only in the trace
                                    // log.
                                    oDirectoryEntry = new DirectoryEntry("LDAP://" + serverName, userName + SchedulerConstants.NETBIOS_NAME_FORMAT + domainName, password, AuthenticationTypes.ServerBind);
                                    object obj = oDirectoryEntry.Properties[SchedulerConstants.NAMING_CONTEXT][0].ToString();
                                    bRetVal = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // Default-credential path: tries the server with port 389 and the
                            // domain path, then the server alone; if the second attempt fails,
                            // that exception also goes to the outer catch.
                            oDirectoryEntry = new DirectoryEntry("LDAP://" + serverName + ":389/" + domainName);
                            object obj = oDirectoryEntry.Properties[SchedulerConstants.NAMING_CONTEXT][0].ToString();
                            bRetVal = true;
                        }
                        catch (Exception)
                        { 
                            if (oDirectoryEntry != null) oDirectoryEntry.Dispose();
                            oDirectoryEntry = new DirectoryEntry("LDAP://" + serverName);
                            object obj = oDirectoryEntry.Properties[SchedulerConstants.NAMING_CONTEXT][0].ToString();
                            bRetVal = true;
                        }
                    }
                }
            catch (Exception ex)
            {
                // Reached when the scope lookup fails or when the last bind attempt of either
                // branch fails.
                bRetVal = false;
                message = ex.Message;
                Tracer.LogException(ex);
            }
            finally
            {
                if (oDirectoryEntry != null) oDirectoryEntry.Dispose();
            }
            

            Tracer.LogExit(bRetVal, message);
            return bRetVal;
        }

        /// <summary>
        /// Function to store last record id
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="dcName">DC name</param>
        /// <param name="lastRecordI">Last record id</param>
        /// <param name="recordIDUpdatedTime">Query time</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public static void SetLastRecordIDForThisDC(string domainName, string dcName, UInt32 lastRecordI, DateTime recordIDUpdatedTime)
        {
            Tracer.LogEntrace(dcName, domainName, lastRecordI);
            using (DBWrapper database = new DBWrapper())
            {
                // Nothing is written when the domain or the computer is not found; the only record
                // is a trace line, and the caller is not told.
                DomainDB domain = database.DB.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain!=null)
                {
                    // Unlike GetDomainControllersFromDB, this computer match does not check
                    // IsDomainController, so any computer of that domain with this name can get a
                    // row.
                    Computer computer = database.DB.Computers.Where(c => c.DomainId == domain.DomainId && c.Name == dcName).FirstOrDefault();
                    if (computer != null)
                    {
                        DCSetting dcSetting =  database.DB.DCSettings.Where(dc => dc.ComputerId == computer.ComputerId).FirstOrDefault();
                        if (dcSetting != null)
                        {
                            dcSetting.LastRecordId = lastRecordI;
                            dcSetting.LastQueryTime = recordIDUpdatedTime;
                        }
                        else
                        {
                            // A missing settings row is created already marked usable, the same
                            // default GetDomainControllersFromDB uses, so storing a position also
                            // enrols the controller for querying.
                            dcSetting = new DCSetting
                            {
                                ComputerId = computer.ComputerId,
                                LastRecordId = lastRecordI,
                                LastQueryTime = recordIDUpdatedTime,
                                UseForQuery = true
                            };
                            database.DB.DCSettings.InsertOnSubmit(dcSetting);
                        }
                        // A single SubmitChanges covers both the update case and the insert case.
                        database.DB.SubmitChanges();
                    }
                    else
                    {
                        Tracer.Log("SetLastRecordIDForThisDC : Failed to get computer table data");
                    }
                }
                else
                {
                    Tracer.Log("SetLastRecordIDForThisDC : Failed to get domain table data");
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Function to get last record id
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="dcName">DC name</param>
        /// <returns>uint</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static UInt32 GetLastRecordIDForThisDC(string domainName, string dcName)
        {
            Tracer.LogEntrace(domainName, dcName);
            // Zero is returned when the domain, computer or settings row is missing. This is the
            // same value as the LastRecordId of a row freshly created by
            // GetDomainControllersFromDB, so callers cannot tell these cases apart.
            UInt32 lastRecordID = 0;
            using(DBWrapper database=new DBWrapper())
            {
                DomainDB domain = database.DB.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if(domain!=null)
                {
                    Computer computer = database.DB.Computers.Where(c => c.DomainId == domain.DomainId && c.Name == dcName).FirstOrDefault();
                    if (computer != null)
                    {
                        DCSetting dcSetting = database.DB.DCSettings.Where(dc => dc.ComputerId == computer.ComputerId).FirstOrDefault();
                        if (dcSetting!=null)
                            lastRecordID = (UInt32)dcSetting.LastRecordId;
                        else
                        {
                            Tracer.Log("GetLastRecordIDForThisDC : Failed to get dc settings table data");
                        }
                        database.DB.SubmitChanges();
                    }
                    else
                    {
                        Tracer.Log("GetLastRecordIDForThisDC : Failed to get computer table data");
                    }
                }
                else
                {
                    Tracer.Log("GetLastRecordIDForThisDC : Failed to get domain table data");
                }
            }
            return lastRecordID;
        }

        /// <summary>
        /// Function to get DCs of the domain whose use for query status matches the given one
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="DCsUseForQueryStatus">true / fasle</param>
        /// <returns>List of DCs / empty list</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<string> GetDomainControllersFromDB(string domainName, bool DCsUseForQueryStatus)
        {
            Tracer.LogEntrace(domainName, DCsUseForQueryStatus);
            List<string> dcs = new List<string>();
            using (DBWrapper database = new DBWrapper())
            {
                // The domain row is checked only to tell a missing domain from an empty one; the
                // computer query below matches the domain by name through the navigation property
                // rather than by id.
                DomainDB domain = database.DB.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // Only computers flagged as domain controllers are listed. The list is built
                    // with ToList before the loop, which then runs its own query, and possibly an
                    // insert, for each computer.
                    List<Computer> computerList = database.DB.Computers.Where(c => c.DomainDB.Name == domainName && c.IsDomainController == true).ToList();

                    foreach (Computer computer in computerList)
                    {
                        DCSetting dcSetting = database.DB.DCSettings.Where(dc => dc.ComputerId == computer.ComputerId).FirstOrDefault();
                        if (dcSetting == null)
                        {
                            // Example: with controllers A (UseForQuery true), B (false) and C (no
                            // row), a call with true inserts a usable row for C and returns A and
                            // C. A call with false returns only B, because C has just been given a
                            // true flag.
                            dcSetting = new DCSetting
                            {
                                ComputerId = computer.ComputerId,
                                LastRecordId = 0,
                                UseForQuery = true
                            };
                            database.DB.DCSettings.InsertOnSubmit(dcSetting);
                            // Each new row is submitted at once, one round trip per missing
                            // controller, so rows added before a later failure stay stored.
                            database.DB.SubmitChanges();
                        }
                        if (DCsUseForQueryStatus == dcSetting.UseForQuery)
                            dcs.Add(computer.Name);
                    }
                }
                else
                {
                    Tracer.Log("GetDomainControllersFromDB : no domain details in DB found");
                }
            }
            Tracer.LogExit(dcs.Count);
            return dcs;
        }

        /// <summary>
        /// Function to update the DC settings table in DB
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="lstDcs">list of DCs</param>
        /// <param name="isUseForQuery">Is the DC to use for query</param>
        /// <param name="isInitialDcSettings">To decide on over writting the use for query status</param>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateDcSettingsInDb(string domainName,List<string> lstDcs, bool isUseForQuery, bool isInitialDcSettings)
        {
            // lstDcs.Count is read here, before any database work, so a null list throws at this
            // point.
            Tracer.LogEntrace(domainName, lstDcs.Count, isUseForQuery);
            using (DBWrapper database = new DBWrapper())
            {
                DomainDB domain = database.DB.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();                
                if (domain!=null)
                {
                    foreach (string dcName in lstDcs)
                    {
                        // The computer is matched by comparing the entity with the loaded domain
                        // row, and IsDomainController is not checked. Names with no matching
                        // computer are skipped with a trace line, and the rest are still
                        // processed.
                        Computer computer = database.DB.Computers.Where(c => c.DomainDB == domain && c.Name == dcName).FirstOrDefault();
                        if (computer != null)
                        {
                            DCSetting dcSetting = database.DB.DCSettings.Where(dc => dc.ComputerId == computer.ComputerId).FirstOrDefault();
                            if (dcSetting == null)
                            {
                                // A new row sets only ComputerId and UseForQuery; LastRecordId and
                                // LastQueryTime keep the defaults of the DCSetting type.
                                dcSetting = new DCSetting
                                {
                                    ComputerId = computer.ComputerId,
                                    UseForQuery = isUseForQuery
                                };
                                database.DB.DCSettings.InsertOnSubmit(dcSetting);
                            }
                            else
                            {
                                // With isInitialDcSettings true an existing row keeps its stored
                                // flag; with false the caller's isUseForQuery value overwrites it.
                                if (!isInitialDcSettings)
                                    dcSetting.UseForQuery = isUseForQuery;
                            }
                            // Changes are submitted per controller, so a failure midway leaves
                            // earlier controllers already saved.
                            database.DB.SubmitChanges();
                        }
                        else
                        {
                            Tracer.Log("UpdateDCSettingsInDB : no computer details in DB found");
                        }
                    }
                }
                else
                {
                    Tracer.Log("GetDomainControllersFromDB : no domain details in DB found");
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Function to get the query status of a dc
        /// </summary>
        /// <param name="domainName">Domain Name</param>
        /// <param name="dcName">DC Name</param>
        /// <returns>true/false</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetDCQueryStatus(string domainName, string dcName)
        {
            Tracer.LogEntrace(domainName, dcName);
            // The result stays false when the domain, computer or settings row is missing or the
            // flag is false; only a stored true flag returns true.
            bool isUseForQuery = false;
            using (DBWrapper database = new DBWrapper())
            {
                DomainDB domain = database.DB.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    Computer computer = database.DB.Computers.Where(c => c.DomainId == domain.DomainId && c.Name == dcName).FirstOrDefault();
                    if (computer != null)
                    {
                        // No row is created here, so a controller without a settings row reads as
                        // not usable here, while GetDomainControllersFromDB would list it as
                        // usable after creating its row.
                        DCSetting dcSetting = database.DB.DCSettings.Where(dc => dc.ComputerId == computer.ComputerId).FirstOrDefault();
                        if (dcSetting != null )
                            if(dcSetting.UseForQuery == true)
                                isUseForQuery = dcSetting.UseForQuery;
                    }
                    else
                    {
                        Tracer.Log("GetDcQueryStatus : Failed to get computer table data");
                    }
                }
                else
                {
                    Tracer.Log("GetDcQueryStatus : Failed to get domain table data");
                }
            }
            Tracer.LogExit(isUseForQuery);
            return isUseForQuery;
        }        
    }
}
