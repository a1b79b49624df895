/*
 * Stores and reads error rows and report rows through a connection that
 * SQLDBConnection.GetDBConnectionObject hands out on each call, treated as a SqlConnection when it
 * is exactly that type and as a SqlCeConnection otherwise. It also exports a table of logged
 * activities to an XML file of string elements. It resolves a domain from scope details, lists
 * that domain's server and computer objects by directory search, and collects each controller's
 * query status from APIEventLogUtilities. Every database method opens and disposes its own
 * connection, so no connection is shared between calls. Most methods trace failures and return an
 * empty or partial result, but GetTable and the query-status methods let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;
using System.DirectoryServices.ActiveDirectory;
using ElreVan.Utilities;
using System.Runtime.CompilerServices;

namespace GalneTro
{
    public class ErrorLog
    {
        /// <summary>
        /// Writes one row holding the time, the caller's function name, and the exception's message
        /// and stack trace. The INSERT names no columns, so the table must have exactly these four
        /// columns in this order. Any failure, including a null error whose Message access throws
        /// at once, is caught and passed to Tracer.LogException instead of reaching the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateErrorDetails(string fnName, Exception error)
        {
            try
            {                
                Tracer.LogEntrace(error.Message, error.StackTrace);
                // Only the table name is formatted into the text and the four values travel as
                // parameters; the same text serves both providers because both accept @name
                // parameters.
                string sqlQuery = string.Format(@"INSERT INTO [{0}] VALUES (@logTime, @functionName, @message, @stackTrace)",
                                                                            SqlTableInformation.ErrorLogDB);
                // Stored as text in the invariant culture, in the pattern MM/dd/yyyy HH:mm:ss, so
                // rows read the same whatever the machine's regional settings.
                string logTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
                var cn = SQLDBConnection.GetDBConnectionObject();
                // Exact type test: only a SqlConnection takes this branch, and any other object is
                // cast to SqlCeConnection, which throws InvalidCastException (caught below) if it
                // is neither.
                if (cn.GetType().Equals(typeof(SqlConnection)))
                {
                    using (var sqlconnection = (SqlConnection)cn)
                    {
                        sqlconnection.Open();
                        SqlCommand cmd = new SqlCommand(sqlQuery, sqlconnection);
                        cmd.Parameters.AddWithValue("@logTime", logTime);
                        cmd.Parameters.AddWithValue("@functionName", fnName);
                        cmd.Parameters.AddWithValue("@message", error.Message);
                        cmd.Parameters.AddWithValue("@stackTrace", error.StackTrace);
                        cmd.ExecuteNonQuery();
                        sqlconnection.Close();
                    }
                }
                else
                {
                    using (var sqlceConnection = (SqlCeConnection)cn)
                    {
                        sqlceConnection.Open();
                        SqlCeCommand cmd = new SqlCeCommand(sqlQuery, sqlceConnection);
                        cmd.Parameters.AddWithValue("@logTime", logTime);
                        cmd.Parameters.AddWithValue("@functionName", fnName);
                        cmd.Parameters.AddWithValue("@message", error.Message);
                        cmd.Parameters.AddWithValue("@stackTrace", error.StackTrace);
                        cmd.ExecuteNonQuery();
                        sqlceConnection.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
        }

        /// <summary>
        /// Returns every row of the error table with the columns the reader reports. On failure the
        /// exception is traced and a table with no columns comes back, whereas an empty log still
        /// yields its columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetErrorDetails()
        {
            DataTable dt = new DataTable();
            string sqlQuery = string.Format(@"SELECT * FROM [{0}]", SqlTableInformation.ErrorLogDB);
            try
            {                
                var cn = SQLDBConnection.GetDBConnectionObject();
                if (cn.GetType().Equals(typeof(SqlConnection)))
                {
                    using (var sqlconnection = (SqlConnection)cn)
                    {
                        sqlconnection.Open();
                        SqlCommand cmd = new SqlCommand(sqlQuery, sqlconnection);
                        SqlDataReader reader = cmd.ExecuteReader();
                        dt.Load(reader);
                        reader.Close();
                        sqlconnection.Close();
                    }
                }
                else
                {
                    using (var sqlceConnection = (SqlCeConnection)cn)
                    {
                        sqlceConnection.Open();
                        SqlCeCommand cmd = new SqlCeCommand(sqlQuery, sqlceConnection);
                        cmd.ExecuteNonQuery();
                        SqlCeDataReader reader = cmd.ExecuteReader();
                        dt.Load(reader);
                        reader.Close();
                        sqlceConnection.Close();
                    }
                }                
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
            return dt;
        }

        /// <summary>
        /// Runs the caller's SQL text exactly as given and loads the first result set. On failure
        /// the table gets a single Messages column with one row holding the exception text, so the
        /// caller receives the error as data and the exit trace records a count of 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetReportData(string query)
        {
            Tracer.LogEntrace();
            DataTable dt = new DataTable();            
            try
            {
                var cn = SQLDBConnection.GetDBConnectionObject();
                if (cn.GetType().Equals(typeof(SqlConnection)))
                {
                    using (var sqlconnection = (SqlConnection)cn)
                    {
                        SqlCommand cmd = new SqlCommand(query, sqlconnection);
                        sqlconnection.Open();
                        cmd.ExecuteNonQuery();
                        SqlDataReader reader = cmd.ExecuteReader();
                        dt.Load(reader);
                        reader.Close();
                        sqlconnection.Close();
                    }
                }
                else
                {
                    using (var sqlceConnection = (SqlCeConnection)cn)
                    {
                        SqlCeCommand cmd = new SqlCeCommand(query, sqlceConnection);
                        sqlceConnection.Open();
                        cmd.ExecuteNonQuery();
                        SqlCeDataReader reader = cmd.ExecuteReader();
                        dt.Load(reader);
                        reader.Close();
                        sqlceConnection.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                dt.Columns.Add("Messages");
                dt.Rows.Add(exc.Message);
                Tracer.LogException(exc);
            }
            Tracer.LogExit(dt.Rows.Count);
            return dt;
        }

        /// <summary>
        /// Opens the Compact database file directly instead of going through GetDBConnectionObject,
        /// loads every row of PowerShellActivities, and writes one column of each row as a string
        /// child of an ArrayofString root. Each value is also echoed to the console. Nothing here
        /// is caught, so a missing file, a wrong connection setting or a missing output folder
        /// throws to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetTable()
        {
            DataTable dataTable = new DataTable();            
            // The database file is looked up next to Constants.ExecutingPath, not in the current
            // working directory.
            string ConnectionString = System.IO.Path.Combine(Constants.ExecutingPath, SQLDBConnection.ElreVanALADBName) + ";";            
            // Shared Read lets other processes read the file while this connection has it open;
            // Max Database Size is counted in megabytes, so 1024 allows up to 1 GB.
            string conn = string.Format(@"Data Source={0};File Mode={1};Persist Security Info=False;Max Database Size={2};Password={3};", ConnectionString, "Shared Read", "1024", "YOUR_DATABASE_PASSWORD");
            string commandText = @"SELECT * FROM [PowerShellActivities]";
            using (var con = new SqlCeConnection(conn))
            {                
                var command = new SqlCeCommand(commandText, con);
                con.Open();
                command.ExecuteNonQuery();
                var reader = command.ExecuteReader();
                dataTable.Load(reader);
                reader.Close();
                con.Close();
             }
            var rootElement = new System.Xml.Linq.XElement("ArrayofString");

            foreach (DataRow row in dataTable.Rows)
            {
                var stringElement = new System.Xml.Linq.XElement("string");
                // The column name uses the XML name encoding in which _x0020_ stands for a space;
                // it must match the loaded column exactly or the indexer throws, and a DBNull
                // value becomes an empty element.
                stringElement.Value = row["Activity_x0020_Diagnostics_x0020_Power"].ToString();
                Console.WriteLine(stringElement.Value);
                rootElement.Add(stringElement);
            }

            // Overwrites any existing file; the relative path resolves against the process's
            // current directory, and the ALAAgentWPF folder must already exist or Save throws.
            rootElement.Save("ALAAgentWPF/data.xml");
            return dataTable;
        }

        /// <summary>
        /// Looks up the stored scope for the domain name and asks APIEventLogUtilities for one
        /// controller's status; the exit trace records that status's errorReason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DCQueryStatus GetDcQueryStatusForThisDC(string domainName, string dcName)
        {
            ElreVan.Utilities.Tracer.LogEntrace(domainName, dcName);
            ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
            DCQueryStatus dcQueryStatus = APIEventLogUtilities.GetDcsQueryStatus(scopeDetails, dcName);
            ElreVan.Utilities.Tracer.LogExit(dcQueryStatus.errorReason);
            return dcQueryStatus;
        }

        /// <summary>
        /// Resolves the domain under the scope's credentials, lists controller host names, then
        /// queries each in turn, so the result holds one status per controller in search order. If
        /// the domain cannot be resolved it is null, the search inside GetDcsAsListFromDomain fails
        /// within its own try, and an empty list comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<DCQueryStatus> GetDcQueryStatusForThisdomain(string domainName)
        {
            ElreVan.Utilities.Tracer.LogEntrace(domainName);
            ScopeDetails scopeDetails = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
            DomainUtilities domainUtilities = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
            List<string> lstDcname = domainUtilities.GetDcsAsListFromDomain();
            domainUtilities.Dispose();
            List<DCQueryStatus> lstDcqueryStatus = new List<DCQueryStatus>();
            foreach (var dcName in lstDcname)
            {
                DCQueryStatus dcQueryStatus = APIEventLogUtilities.GetDcsQueryStatus(scopeDetails, dcName);
                lstDcqueryStatus.Add(dcQueryStatus);
            }
            ElreVan.Utilities.Tracer.LogExit(lstDcqueryStatus.Count);
            return lstDcqueryStatus;
        }
    }

    /// <summary>
    /// Serializable record of one controller's event-query result; the field initializers (empty
    /// strings, zeros, DateTime.MinValue) are the values left when nothing is filled in.
    /// </summary>
    [Serializable()]
    public class DCQueryStatus
    {
        public string DCName = string.Empty;
        public string isConnected = string.Empty;
        public uint firstRecord = 0;
        public uint lastRecord = 0;
        public DateTime startTime = DateTime.MinValue;
        public DateTime endtime = DateTime.MinValue;
        public string errorReason = string.Empty;
        public int errorStatus = 0;

    }

    /// <summary>
    /// Wraps a resolved Domain together with the scope it came from; Dispose releases the wrapped
    /// Domain, so an instance owns the Domain passed to its constructor.
    /// </summary>
    public class DomainUtilities : IDisposable
    {        
        public Domain domain;
        public ScopeDetails scopeDetails;
        /// <summary>
        /// Cache behind PrimaryDC; an empty string means not yet computed.
        /// </summary>
        string primaryDC = string.Empty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DomainUtilities(System.DirectoryServices.ActiveDirectory.Domain domain, ScopeDetails scopeDetails)
        {
            this.domain = domain;
            this.scopeDetails = scopeDetails;
        }

        public string PrimaryDC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Computed on first read, then reused: the PDC role owner's name is cut at the
                // first dot, so a name a.b.c becomes a. Because the test is IsNullOrEmpty, an
                // empty result would be computed again on every read.
                if (string.IsNullOrEmpty(primaryDC))
                    primaryDC = domain.PdcRoleOwner.ToString().Split(new char[] { '.' })[0];
                return primaryDC;
            }
        }

        /// <summary>
        /// Each read calls Domain.GetCurrentDomain and returns a new Domain object for the current
        /// security context, so repeated reads do not share one instance.
        /// </summary>
        public static System.DirectoryServices.ActiveDirectory.Domain CurrentDomain
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain(); }
        }

        /// <summary>
        /// Passes the domain's directory entry to QuaberioADUtilities and returns the number it
        /// reports; exceptions are not caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetADVersionFromDomain()
        {
            Tracer.LogEntrace();
            int version = QuaberioADUtilities.GetADVersionFromDomainEntry(domain.GetDirectoryEntry());
            Tracer.LogExit(version);
            return version;
        }

        /// <summary>
        /// Searches the whole subtree under the domain entry for server objects and collects their
        /// DNS host names; property names in search results are matched case-insensitively, so
        /// dnshostName finds dnsHostName. A result lacking that attribute makes the [0] index
        /// throw, which is caught below and ends the scan with whatever hosts were already
        /// collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetDcsAsListFromDomain()
        {
            Tracer.LogEntrace();
            List<string> dcs = new List<string>();
            try
            {
                System.DirectoryServices.DirectorySearcher searcher = new System.DirectoryServices.DirectorySearcher(domain.GetDirectoryEntry());
                string filter = @"(objectClass=server)";
                searcher.Filter = filter;
                System.DirectoryServices.SearchResultCollection col = searcher.FindAll();
                searcher.SearchRoot.Dispose();
                searcher.Dispose();
                using (col)
                if (col != null)
                {
                    foreach (System.DirectoryServices.SearchResult result in col)
                    {
                        string dc = result.Properties["dnshostName"][0].ToString();
                        if (!string.IsNullOrEmpty(dc))
                            dcs.Add(dc);
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
            Tracer.LogExit(dcs.Count);
            return dcs;
        }

        /// <summary>
        /// Same search, but each entry maps dn and HostName; a result missing either attribute
        /// throws and stops the loop, so the list holds only the entries before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Dictionary<string, string>> GetDcsAsDictionaryFromDomain()
        {
            Tracer.LogEntrace();
            List<Dictionary<string, string>> dcs = new List<Dictionary<string, string>>();
            try
            {
                System.DirectoryServices.DirectorySearcher searcher = new System.DirectoryServices.DirectorySearcher(domain.GetDirectoryEntry());
                string filter = @"(objectClass=server)";
                searcher.Filter = filter;
                System.DirectoryServices.SearchResultCollection col = searcher.FindAll();
                searcher.SearchRoot.Dispose();
                searcher.Dispose();
                using (col)
                if (col != null)
                {
                    foreach (System.DirectoryServices.SearchResult result in col)
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict["dn"] = result.Properties["distinguishedName"][0].ToString();
                        dict["HostName"] = result.Properties["dnshostName"][0].ToString();
                        dcs.Add(dict);
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
            Tracer.LogExit(dcs.Count);
            return dcs;
        }

        /// <summary>
        /// Same as GetDcsAsListFromDomain but for computer objects, and null is returned instead of
        /// an empty list when the search throws before the list is created; a throw during the loop
        /// returns the partly filled list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetComputersAsListFromDomain()
        {
            Tracer.LogEntrace();
            List<string> computers = null;
            try
            {
                System.DirectoryServices.DirectorySearcher searcher = new System.DirectoryServices.DirectorySearcher(domain.GetDirectoryEntry());
                searcher.Filter = @"(objectClass=computer)";
                System.DirectoryServices.SearchResultCollection col = searcher.FindAll();
                searcher.SearchRoot.Dispose();
                searcher.Dispose();
                using (col)
                if (col != null)
                {
                    computers = new List<string>();
                    foreach (System.DirectoryServices.SearchResult result in col)
                    {
                        string dc = result.Properties["dnshostName"][0].ToString();
                        if (!string.IsNullOrEmpty(dc))
                            computers.Add(dc);
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
            Tracer.LogExit(computers != null ? computers.Count : 0);
            return computers;
        }

        /// <summary>
        /// Each entry pairs HostName with OSvsn taken from operatingSystem; a computer object
        /// lacking either attribute ends the scan at that point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Dictionary<string, string>> GetComputersAsDictionarytFromDomain()
        {
            Tracer.LogEntrace();
            List<Dictionary<string, string>> computerHostNameAndOsVsn=new List<Dictionary<string,string>>();
            try
            {
                System.DirectoryServices.DirectorySearcher searcher = new System.DirectoryServices.DirectorySearcher(domain.GetDirectoryEntry());
                searcher.Filter = @"(objectClass=computer)";
                System.DirectoryServices.SearchResultCollection col = searcher.FindAll();
                searcher.SearchRoot.Dispose();
                searcher.Dispose();
                using (col)
                if (col != null)
                {
                    foreach (System.DirectoryServices.SearchResult result in col)
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict["HostName"] = result.Properties["dnshostName"][0].ToString();
                        dict["OSvsn"] = result.Properties["operatingSystem"][0].ToString();
                        
                        computerHostNameAndOsVsn.Add(dict);
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }
            Tracer.LogExit(computerHostNameAndOsVsn.Count);
            return computerHostNameAndOsVsn;
        }

        /// <summary>
        /// Runs a fresh directory search on every call, then compares whole host names ignoring
        /// case, so a short name a does not match a.b.c. An empty controller list gives false, and
        /// a null hostName throws on the first comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDomainControllerInThisDomain(string hostName)
        {
            Tracer.LogEntrace(hostName);
            bool isDC = false;
            List<string> lstdcs = GetDcsAsListFromDomain();
            foreach (var dc in lstdcs)
            {
                if (hostName.Equals(dc, StringComparison.InvariantCultureIgnoreCase))
                {
                    isDC = true;
                    break;
                }
            }
            Tracer.LogEntrace(isDC);
            return isDC;
        }

        /// <summary>
        /// Binds to the scope's domain controller with the scope's user name and password, sending
        /// an empty string when Password is null. If binding fails and the scope's domain name
        /// equals the current domain's name, the current domain is used, so null comes back only
        /// when binding fails for another domain. The fallback test sits outside the try, so a null
        /// DomainName throws to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Domain GetDomainFromScopeDetails(ScopeDetails scopeDetails)
        {
            Tracer.LogEntrace(scopeDetails.DomainName, scopeDetails.UserName);
            Domain domain = null;
            try
            {
                // DirectoryContext takes the password only as a plain string, so the SecureString
                // is converted here.
                string password = string.Empty;
                if (scopeDetails.Password != null)
                    password = ElreVan.ElreVanSystem.Security.SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password);

                // A DirectoryServer context targets the named controller, so Domain.GetDomain
                // returns the domain that controller belongs to.
                DirectoryContext dc = new DirectoryContext(DirectoryContextType.DirectoryServer, scopeDetails.DomainController, scopeDetails.UserName, password);
                domain = Domain.GetDomain(dc);
                Tracer.Log(domain.Name);
                
            }
            catch (Exception exc)
            {
                Tracer.LogException(exc);
            }

            if (domain == null)
            {
                Domain current = DomainUtilities.CurrentDomain;
                if (scopeDetails.DomainName.Equals(current.Name, StringComparison.InvariantCultureIgnoreCase))
                    domain = current;
                else
                    current.Dispose();
            }

            Tracer.LogExit();
            return domain;
        }

        /// <summary>
        /// Same comparison as IsDomainControllerInThisDomain, but the controllers always come from
        /// the current domain with a new empty ScopeDetails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDomainController(string hostName)
        {
            Tracer.LogEntrace(hostName);
            bool isDC = false;
            DomainUtilities domainutilities = new DomainUtilities(DomainUtilities.CurrentDomain, new ScopeDetails());
            List<string> lstdcs = domainutilities.GetDcsAsListFromDomain();
            domainutilities.Dispose();
            foreach (var dc in lstdcs)
            {
                if (hostName.Equals(dc, StringComparison.InvariantCultureIgnoreCase))
                {
                    isDC = true;
                    break;
                }
            }
            Tracer.LogEntrace(isDC);
            return isDC;
        }

        /// <summary>
        /// Releases the wrapped Domain and does nothing when domain is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (domain != null)
                domain.Dispose();
        }

    }
}
