/*
 * Keeps each configured domain's controller records current in the local database.
 * StartHostUtilitiesUpdation runs one pass at once and then starts a timer that repeats it. Each
 * pass walks every scope, lists that domain's controllers and hands them to the per-domain
 * UpdateHostDetails. That method starts from the rows already stored, pings each host, fills in
 * the OS type when it is unknown, checks event log read permission and writes every host back
 * through UpdateComputerDetailsInDB. GetHostDetail, GetHostOsType and GetOS serve lookups for
 * other callers, preferring the stored row and falling back to a live WMI query.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using ElreVan;
using ElreVan.Utilities;
using ElreVan.ElreVanSystem.Security;
using System.Timers;
using tags = GalneTro.ApplicationConstants.XMLTags;
using appConstants = GalneTro.ApplicationConstants;

namespace GalneTro
{
    public class HostUtilities
    {
        #region Private Properties

        /// <summary>
        /// Created only by StartHostUtilitiesUpdation and null until then, so
        /// StopHostUtilitiesUpdation must not run before it.
        /// </summary>
        private static System.Timers.Timer timerHostsUpdation = null;
        /// <summary>
        /// Held as a writer lock for the whole of each timed pass, so a reader lock on it would
        /// block until the pass ends.
        /// </summary>
        private static ReaderWriterLock rwlHostUpdation = new ReaderWriterLock();

        #endregion

        #region Private Functions

        /// <summary>
        /// Runs on a thread-pool thread each time the timer fires. The timer is disabled for the
        /// duration of the pass and re-enabled afterwards, so a slow pass never overlaps the next
        /// tick. Because re-enabling restarts the countdown, the next run begins five hours after
        /// this one ends rather than after it began.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private static void timerHostsUpdation_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Tracer.LogEntrace();
            // -1 means wait for the writer lock with no timeout.
            rwlHostUpdation.AcquireWriterLock(-1);
            try
            {
                timerHostsUpdation.Enabled = false;
                //Dont disturb the other processes. Let the reads be performed smoothly
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                UpdateHostDetails();
            }
            finally
            {
                rwlHostUpdation.ReleaseWriterLock();
                // 18000000 ms is 18000 s, which is 5 hours. The first tick used the one-minute
                // interval set at start, and every later tick uses this one.
                timerHostsUpdation.Interval = 18000000;
                timerHostsUpdation.Enabled = true;
            }
            Tracer.LogExit();
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Upserts one host row in the database file at dbFilePath. It finds the domain by name,
        /// then the computer by domain name and host name. An existing row has its permission,
        /// status, OS and reason fields overwritten; otherwise a new row is inserted. When the
        /// domain row is missing nothing is written and only a trace line records it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateComputerDetailsInDB(HostDetail hostDetail, string domainName, string dbFilePath)
        {
            Tracer.LogEntrace(hostDetail.hostName, domainName);
            using (DBWrapper dbWrapper = new DBWrapper(dbFilePath))
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(objDomain => objDomain.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    Computer computer = db.Computers.Where(objComputer => objComputer.DomainDB.Name == domainName && objComputer.Name == hostDetail.hostName).FirstOrDefault();
                    if (computer != null)
                    {
                        // Name and IsDomainController are left as stored on an update; only a new row
                        // takes IsDomainController from hostDetail.
                        computer.APIEventLogAccessPermission = hostDetail.APIEventLogAccessPermission;
                        computer.PermissionStatus = hostDetail.PermissionStatus;
                        // The OS type is stored as the enum member name, which the readers below turn
                        // back with Enum.Parse, so this column must only ever hold OSType names.
                        computer.OSType = hostDetail.hostOSType.ToString();
                        computer.PingStatus = hostDetail.pingStatus;
                        computer.Reason = hostDetail.reason;
                    }
                    else
                    {

                        computer = new Computer();
                        computer.Name = hostDetail.hostName;
                        computer.DomainId = domain.DomainId;
                        computer.IsDomainController = hostDetail.isDomainController;
                        computer.APIEventLogAccessPermission = hostDetail.APIEventLogAccessPermission;
                        computer.PermissionStatus = hostDetail.PermissionStatus;
                        computer.OSType = hostDetail.hostOSType.ToString();
                        computer.PingStatus = hostDetail.pingStatus;
                        computer.Reason = hostDetail.reason;
                        db.Computers.InsertOnSubmit(computer);
                    }
                    // A single SubmitChanges covers both the update branch and the insert branch.
                    db.SubmitChanges();
                }
                else
                    Tracer.Log("Weird, domain doesnt exists in the database");
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Performs the same upsert as the overload above, but against the default database, and
        /// disposes the wrapper when done. This is the overload the update pass calls for every
        /// host.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateComputerDetailsInDB(HostDetail hostDetail, string domainName)
        {
            Tracer.LogEntrace(hostDetail.hostName, domainName);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(objDomain => objDomain.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    Computer computer = db.Computers.Where(objComputer => objComputer.DomainDB.Name == domainName && objComputer.Name == hostDetail.hostName).FirstOrDefault();
                    if (computer != null)
                    {
                        computer.APIEventLogAccessPermission = hostDetail.APIEventLogAccessPermission;
                        computer.PermissionStatus = hostDetail.PermissionStatus;
                        computer.OSType = hostDetail.hostOSType.ToString();
                        computer.PingStatus = hostDetail.pingStatus;
                        computer.Reason = hostDetail.reason;
                    }
                    else
                    {

                        computer = new Computer();
                        computer.Name = hostDetail.hostName;
                        computer.DomainId = domain.DomainId;
                        computer.IsDomainController = hostDetail.isDomainController;
                        computer.APIEventLogAccessPermission = hostDetail.APIEventLogAccessPermission;
                        computer.PermissionStatus = hostDetail.PermissionStatus;
                        computer.OSType = hostDetail.hostOSType.ToString();
                        computer.PingStatus = hostDetail.pingStatus;
                        computer.Reason = hostDetail.reason;
                        db.Computers.InsertOnSubmit(computer);
                    }
                    db.SubmitChanges();
                }
                else
                    Tracer.Log("Weird, domain doesnt exists in the database");
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Gets the Host Detail from the requested host name from the database
        /// </summary>
        /// <param name="hostName"> The requested host name.</param>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static HostDetail GetHostDetail(string hostName)
        {
            // Matches on host name alone across every domain and takes the first row, so identical
            // names in two domains return whichever row the query yields first. Returns null when
            // no row matches.
            Tracer.LogEntrace(hostName);
            HostDetail hostDetail = null;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                Computer computer = db.Computers.Where(objComputer => objComputer.Name == hostName).FirstOrDefault();
                if (computer != null)
                {
                    hostDetail = new HostDetail();
                    hostDetail.hostName = computer.Name;
                    hostDetail.domainName = computer.DomainDB.Name;
                    // .Value throws if IsDomainController is null in the stored row.
                    hostDetail.isDomainController = computer.IsDomainController.Value;
                    hostDetail.pingStatus = computer.PingStatus;
                    // Enum.Parse throws on a null or unknown OSType string, and the exception
                    // reaches the caller because this method catches nothing.
                    hostDetail.hostOSType = (OSType)Enum.Parse(typeof(OSType), computer.OSType);
                    hostDetail.APIEventLogAccessPermission = computer.APIEventLogAccessPermission;
                    // Reason is not read back, so the returned detail leaves it unset.
                    hostDetail.PermissionStatus = computer.PermissionStatus;
                }
                else
                    Tracer.Log("Weird, Computer doesnt exists in the database");
            }
            Tracer.LogExit();
            return hostDetail;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static OSType GetHostOsType(ScopeDetails scopeDetails, ref string targetHostName)
        {
            // Resolves the OS for a host given by name or address. A stored row for the scope's
            // domain wins, and its stored name replaces targetHostName. Otherwise the name is
            // resolved through IPUtilities and the OS is queried live over WMI. Both branches
            // assign targetHostName, so the caller always gets the resolved name back.
            Tracer.LogEntrace(scopeDetails.DomainName, targetHostName);
            OSType osTypeTargetHost = OSType.NotFound;
            HostDetail hostFromInfra = GetHostDetail(scopeDetails.DomainName, targetHostName);
            if (hostFromInfra != null)
            {
                targetHostName = hostFromInfra.hostName;
                osTypeTargetHost = hostFromInfra.hostOSType;
            }
            else
            {
                targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName,scopeDetails.DomainName);
                // The live result is not saved here, so a later call for the same host queries WMI
                // again.
                osTypeTargetHost = GetOS(targetHostName, scopeDetails);
            }
            Tracer.LogExit(targetHostName, osTypeTargetHost);
            return osTypeTargetHost;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static OSType GetOS(string targetHost, ScopeDetails scopeDetails)
        {
            // Queries Win32_OperatingSystem on the target and maps its Caption to an OSType by
            // substring. Any exception is logged and yields NotFound.
            Tracer.LogEntrace(targetHost);
            string osEventQuery = "Select * from Win32_OperatingSystem";
            string OSName = string.Empty;
            OSType result = OSType.NotFound;
            try
            {
                ManagementObjectCollection moc = GetEventsAsMOCForThisHost(targetHost, osEventQuery, scopeDetails);
                if (moc != null)
                {
                    // Only the last object's Caption survives the loop. An empty collection leaves
                    // OSName empty, no test below matches, and the result stays NotFound.
                    foreach (ManagementObject Mo in moc)
                    {
                        OSName = Convert.ToString(Mo["Caption"]);
                    }
                    Tracer.Log("OS : " + OSName);
                    // The first matching test wins. For example, a caption such as "Microsoft
                    // Windows Server 2008 R2 Enterprise" hits the first test and gives Server2008.
                    // A caption containing none of the five substrings leaves NotFound.
                    if (OSName.Contains("2008"))
                        result = OSType.Server2008;
                    else if (OSName.Contains("2003"))
                        result = OSType.Server2003;
                    else if (OSName.Contains("XP"))
                        result = OSType.WindowsXP;
                    else if (OSName.Contains("Vista"))
                        result = OSType.WindowsVista;
                    else if (OSName.Contains("Windows 7"))
                        result = OSType.Windows7;
                }
                else
                    Tracer.Log("Unable to get the Operating system");
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(result);
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private static HostDetail GetHostDetail(string domainName, string hostName)
        {
            // Domain-scoped lookup. The host name is first resolved through IPUtilities so that an
            // address argument can match the stored name; the row is then found by domain id and
            // name. Returns null when either the domain or the computer is missing, but only a
            // missing domain is traced.
            Tracer.LogEntrace(domainName, hostName);
            hostName = IPUtilities.GetMachineNameFromIPAddress(hostName,domainName);
            HostDetail hostDetail = null;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(objDomain => objDomain.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    Computer computer = db.Computers.Where(objComputer => objComputer.DomainId == domain.DomainId && objComputer.Name == hostName).FirstOrDefault();
                    if (computer != null)
                    {
                        hostDetail = new HostDetail();
                        hostDetail.hostName = computer.Name;
                        hostDetail.domainName = domain.Name;
                        hostDetail.isDomainController = computer.IsDomainController.Value;
                        hostDetail.pingStatus = computer.PingStatus;
                        hostDetail.hostOSType = (OSType)Enum.Parse(typeof(OSType), computer.OSType);
                        hostDetail.APIEventLogAccessPermission = computer.APIEventLogAccessPermission;
                        hostDetail.PermissionStatus = computer.PermissionStatus;
                    }
                }
                else
                    Tracer.Log("Weird, Domain doesnt exists in the database");
            }
            Tracer.LogExit();
            return hostDetail;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private static List<HostDetail> GetStoredHostDetails(string domainName)
        {
            // Loads every stored host of one domain into HostDetail objects with one query, so the
            // update pass can reuse known OS types without a database round trip per host. Returns
            // null when the domain row is missing, and an empty list when the domain has no
            // computers.
            Tracer.LogEntrace(domainName);
            List<HostDetail> lstHostDetail = null;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;

                //Check the Domain exists in DB
                DomainDB domain = db.DomainDBs.Where(objDomain => objDomain.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    List<Computer> lstComputers = db.Computers.Where(objComputer => objComputer.DomainDB.Name == domainName).ToList();
                    // ToList never returns null, so this branch always runs once the domain is
                    // found.
                    if (lstComputers != null)
                    {
                        lstHostDetail = new List<HostDetail>();
                        foreach (Computer objComputer in lstComputers)
                        {
                            HostDetail hostDetail = new HostDetail();
                            hostDetail.hostName = objComputer.Name;
                            hostDetail.domainName = domain.Name;
                            hostDetail.isDomainController = objComputer.IsDomainController.Value;
                            hostDetail.pingStatus = objComputer.PingStatus;
                            // A stored OSType that is not an enum name throws here and the whole
                            // list is lost. UpdateHostDetails catches this in its outer handler,
                            // which skips the entire pass for that domain.
                            hostDetail.hostOSType = (OSType)Enum.Parse(typeof(OSType), objComputer.OSType);
                            hostDetail.APIEventLogAccessPermission = objComputer.APIEventLogAccessPermission;
                            hostDetail.PermissionStatus = objComputer.PermissionStatus;
                            lstHostDetail.Add(hostDetail);
                        }
                    }
                }
                else
                    Tracer.Log("Weird, Domain doesnt exists in the configuration file");
            }
            Tracer.LogExit(lstHostDetail != null ? lstHostDetail.Count : 0);
            return lstHostDetail;
        }

        /// <summary>
        /// This method will update the Host Details in the database.
        /// </summary>
        /// <param name="domainName">Domain Name.</param>
        /// <param name="lstOfDictHosts">List of Hosts Details as Dictionary.</param>
        /// <param name="isDomainController">Whether the Domain Controller List is getting udated or not</param>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateHostDetails(string domainName, List<Dictionary<string, string>> lstOfDictHosts, bool isDomainController, ScopeDetails scopeDetails)
        {
            // Refreshes every listed host of one domain. Each entry's host name, and its OS text
            // when needed, comes from the dictionary. The matching stored detail is reused when
            // present, and the host is then pinged, classified and saved.
            Tracer.LogEntrace(domainName, lstOfDictHosts.Count, isDomainController);
            HostDetail hostDetail = null;
            List<HostDetail> lstOfStoredHostDetails = null;

            try
            {
                //Get Stored Host Details from the Database. For better peformance
                lstOfStoredHostDetails = GetStoredHostDetails(domainName);

                foreach (Dictionary<string, string> dictHost in lstOfDictHosts)
                {
                    // Per-host handler: an exception for one host is logged and the loop moves on,
                    // so one unreachable or malformed entry never stops the others.
                    try
                    {
                        hostDetail = null;
                        // A dictionary without the HostName key throws KeyNotFoundException here,
                        // which the per-host handler catches.
                        string hostName = dictHost[tags.HostName];
                        if (lstOfStoredHostDetails != null)
                            hostDetail = lstOfStoredHostDetails.Where(hd => hd.hostName == hostName).FirstOrDefault();
                        if (hostDetail == null)
                        {
                            hostDetail = new HostDetail();
                            hostDetail.hostName = hostName;
                            hostDetail.isDomainController = isDomainController;
                            hostDetail.domainName = scopeDetails.DomainName;
                        }
                        else
                            hostDetail.isDomainController = isDomainController;
                        hostDetail.pingStatus = IPUtilities.PingMachineStatus(hostDetail.hostName);
                        // Only a status equal to "Reachable" leads on to the OS and permission
                        // checks. Any other status still reaches the save below, which keeps the
                        // stored OS and permission values next to the new ping status.
                        if (hostDetail.pingStatus.Equals("Reachable"))
                        {
                            // An OS type already known from the database is kept, so the
                            // dictionary's OSType text is parsed only for hosts not yet
                            // classified.
                            if (OSType.NotFound == hostDetail.hostOSType)
                                hostDetail.hostOSType = IPUtilities.GetOS(dictHost[tags.OSType]);
                            Tracer.Log("hostDetail.hostOSType : " + hostDetail.hostOSType);
                            if (OSType.NotFound != hostDetail.hostOSType)
                            {
                                // The API permission check runs even for domain admin scopes, and
                                // its result is stored either way.
                                hostDetail.APIEventLogAccessPermission = APIEventLogUtilities.CheckAPIEventLogReadPermission(domainName,hostDetail.hostName,scopeDetails);
                                // A domain admin scope gives Sufficient whatever the API check
                                // returned. Otherwise Sufficient requires the check result to
                                // equal XMLValues.yes ignoring case, and anything else gives
                                // Insufficient.
                                if(scopeDetails.IsDomainAdmin)
                                    hostDetail.PermissionStatus = appConstants.PermissionStauses.Sufficient;
                                else if (appConstants.XMLValues.yes.Equals(hostDetail.APIEventLogAccessPermission, StringComparison.InvariantCultureIgnoreCase))
                                    hostDetail.PermissionStatus = appConstants.PermissionStauses.Sufficient;
                                else
                                    hostDetail.PermissionStatus = appConstants.PermissionStauses.Insufficient;

                            }
                            else
                                Tracer.Log("OS type is not found");
                        }
                        else
                            Tracer.Log("Unable to ping the host, so not able to get the OS type, API Event Log Details");

                        // The save uses scopeDetails.DomainName, while the stored-detail lookup
                        // above used the domainName argument. Both must name the same domain row
                        // for an update to land on the existing record.
                        UpdateComputerDetailsInDB(hostDetail,scopeDetails.DomainName);
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                        // Catching here keeps the remaining hosts of the domain going; the outer
                        // handler only sees failures from loading the stored details.
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Runs one full pass over every configured scope for the timer. Each scope gets its own
        /// DomainUtilities, disposed after use, and a failure in one scope is logged without
        /// stopping the others.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateHostDetails()
        {
            Tracer.LogEntrace();
            var lstScopeDetails = ScopeConfiguration.GetAllScopeDetailsAsList();
            foreach (var scopeDetails in lstScopeDetails)
            {
                try
                {
                    using (DomainUtilities DU = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails))
                    {

                       
                        string domainName = DU.domain.Name;
                        // Every entry in this list is treated as a domain controller, because true
                        // is passed below.
                        var lstDcHosts = DU.GetDcsAsDictionaryFromDomain();

                        UpdateHostDetails(domainName, lstDcHosts, true, DU.scopeDetails);
                    }
                }
                catch (Exception e)
                {
                    Tracer.LogException(e);
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Starts the Host Utilities thread, in order to update the available hosts in regular interval of 5 hours
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartHostUtilitiesUpdation()
        {
            // Runs the first pass synchronously on the calling thread, so the caller returns only
            // after every scope has been refreshed. The timer is created only after that pass.
            Tracer.LogEntrace();
            try
            {
                var lstScopeDetails = ScopeConfiguration.GetAllScopeDetailsAsList();
                foreach (var scopeDetails in lstScopeDetails)
                {
                    try
                    {
                        using (DomainUtilities DU = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails))
                        {
                            

                            string domainName = DU.domain.Name;
                            var lstDcHosts = DU.GetDcsAsDictionaryFromDomain();

                            UpdateHostDetails(domainName, lstDcHosts, true,DU.scopeDetails);

                        }
                    }
                    catch (Exception e)
                    {
                        Tracer.LogException(e);
                    }
                }
                // 60000 ms makes the first timed run fire one minute after start; the handler then
                // switches the interval to five hours.
                timerHostsUpdation = new System.Timers.Timer(60000);
                // Elapsed handlers run on thread-pool threads, not on the caller's thread.
                timerHostsUpdation.Elapsed += new ElapsedEventHandler(timerHostsUpdation_Elapsed);
                timerHostsUpdation.Start();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit();
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static void StopHostUtilitiesUpdation()
        {
            Tracer.LogEntrace();
            // Disabling the timer before Dispose stops further ticks from being raised.
            timerHostsUpdation.Enabled = false;
            timerHostsUpdation.Dispose();
            rwlHostUpdation = null;
            Tracer.LogExit();
        }

        /// <summary>
        /// Gets the Events for the target Host & for the specific operating system
        /// </summary>
        /// <param name="targetHostName">Target Host Name.</param>
        /// <param name="eventQueryAsString">Event Query.</param>
        /// <returns>Returns the Event Manager Object Collection.</returns>
        //Get events for the specified target host
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private static ManagementObjectCollection GetEventsAsMOCForThisHost(string targetHostName, string eventQueryAsString, ScopeDetails scopeDetails)
        {
            // Opens a WMI connection to root\cimv2 on the target and runs the given WQL query.
            // Returns the result collection, or null when anything in the try block fails.
            Tracer.LogEntrace(targetHostName, eventQueryAsString);
            ManagementObjectCollection moc = null;
            ManagementScope scope = null;
            ObjectQuery query = null;
            ManagementObjectSearcher searcher = null;

            try
            {
                ConnectionOptions co = new ConnectionOptions();
                co.Authentication = AuthenticationLevel.Default;
                co.Impersonation = ImpersonationLevel.Impersonate;
                co.EnablePrivileges = true;
                string thisMachineName = Environment.GetEnvironmentVariable("COMPUTERNAME");
                // The host is resolved to a machine name first, so the local-machine test and the
                // WMI path both use a name rather than an address.
                targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName,scopeDetails.DomainName);
                // Explicit credentials are set only for remote hosts, because WMI rejects a user
                // name and password on a local connection. The comparison with the COMPUTERNAME
                // variable ignores case, so "dc01" matches "DC01".
                if (!thisMachineName.Equals(targetHostName,StringComparison.InvariantCultureIgnoreCase))
                {
                    string pwd = string.Empty;
                    // When no password is stored, the user name is still set and the password is
                    // left as an empty string.
                    if (scopeDetails.Password != null)
                        pwd = SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);
                    else
                        Tracer.Log("Since the password is not entered, using the current User Credentials");
                    co.Username = scopeDetails.UserName;
                    co.Password = pwd;
                }
                else
                    Tracer.Log("As the target machine is same as this one, dont have to use any user name or password");

                // Builds a path such as \\DC01\root\cimv2 from the resolved name.
                scope = new ManagementScope("\\\\" + targetHostName + "\\root\\cimv2", co);
                query = new ObjectQuery(eventQueryAsString);
                searcher = new ManagementObjectSearcher(scope, query);
                moc = searcher.Get();
                searcher.Dispose();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(moc != null ? moc.Count : 0);
            // A null result means the connection or the query failed, and GetOS checks for exactly
            // that.
            return moc;
        }
        #endregion
    }
}
