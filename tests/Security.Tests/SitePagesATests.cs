using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The locked-account, logon-failure, error-log, report and error pages over HTTP through the
    /// started site and the running notifier service. Rows are put into the service's database by
    /// GalneTro's own DB utilities, run in an AppDomain based in the service's folder as the
    /// service runs them.
    /// </summary>
    [Collection("Site")]
    public class SitePagesATests
    {
        private const string Domain = "corp.local", Dc = "dc1.corp.local";

        private static SiteClient SignIn()
        {
            ServiceDb.Run(db => db.AddScopeAndDc(Domain, Dc));
            var client = new SiteClient();
            client.Get("login.aspx");
            client.Post(new Dictionary<string, string> { { "tbUserName", "admin" }, { "tbPassword", "admin" }, { "imgbtnLogin.x", "1" }, { "imgbtnLogin.y", "1" } });
            return client;
        }

        [Fact]
        public void AccountLockout_refresh_lists_no_account_and_the_directory_failure_is_logged()
        {
            var site = SignIn();
            string page = site.Get("AccountLockout.aspx");
            Assert.Contains("No account is locked out.", page);
            Assert.DoesNotContain("Generated at", page);

            // Refresh asks the service for the domain's locked-out accounts: reading the directory
            // throws under Mono, the service logs it and answers with an empty table.
            page = site.Post(new Dictionary<string, string> { { site.Field("rtpActions"), "0" } });
            Assert.Contains("Generated at ", page);
            Assert.Contains("No account is locked out.", page);
            Assert.Contains("GetCurrentlyLockedOutUsersDetailAsTable", site.Get("ErrorLog.aspx"));

            // Unlock with no row selected opens no result window.
            page = site.Post(new Dictionary<string, string> { { site.Field("rtpActions"), "1" } });
            Assert.DoesNotContain("data-visible=\"1\"", page);
        }

        [Fact]
        public void The_computer_picker_and_the_unlock_result_answer_with_the_codes_own_results()
        {
            var site = SignIn();
            site.Get("AccountLockout.aspx");
            string picker = site.Get("selectcomputer.aspx");
            Assert.Contains("Select the computer on which to analyse the lockout of", picker);
            Assert.Contains("Select a computer.", site.Post(new Dictionary<string, string> { { "btnOK", "OK" } }));

            // The unlock list AccountLockout writes ("userlist", empty here) is what the result
            // window reads; the service cannot reach the directory, so no account is unlocked.
            site.Get("AccountLockout.aspx");
            site.Post(new Dictionary<string, string> { { site.Field("rtpActions"), "1" } });
            Assert.Contains("No account was unlocked.", site.Get("unlockresult.aspx"));
        }

        [Fact]
        public void LogonFailure_lists_the_stored_failures_and_shows_the_reason_of_one()
        {
            string user = "jdoe" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var site = SignIn();
            ServiceDb.Run(db => db.AddPreAuthFailure(Domain, Dc, user, "10.0.0.8"));

            string page = site.Get("LogonFailure.aspx");
            Match row = Regex.Match(page, "id=\"(ctl00_cphMainContent_rgLogonFailures_mtv_i\\d+)\">(?:(?!</tr>)[\\s\\S])*?<td>" + user + "</td>(?:(?!</tr>)[\\s\\S])*");
            Assert.True(row.Success, "the failure is listed");
            Assert.Contains("10.0.0.8", row.Value);

            // The Reason button of that row: the nested row shows the text of its failure code
            // 0x18, not the collector's "Processing".
            string button = row.Groups[1].Value.Replace('_', '$') + "$b1";
            page = site.Post(new Dictionary<string, string> { { "__EVENTTARGET", button }, { "__EVENTARGUMENT", "" } });
            Assert.Contains("<td>" + user + "</td><td>" + EventLogHelper.GetReasonFromKerberoPreAuthFailureCode("0x18") + "</td>", page);
        }

        [Fact]
        public void ErrorLog_shows_the_service_log_and_exports_it()
        {
            string marker = "site test " + Guid.NewGuid().ToString("N");
            ServiceDb.Run(db => db.LogError("SitePagesATests", marker));
            var site = new SiteClient();
            Assert.Contains(marker, site.Get("ErrorLog.aspx"));

            var expected = new[] { ("Csv", "text/csv", ".csv"), ("Xls", "application/vnd.ms-excel", ".xls"), ("Doc", "application/msword", ".doc"), ("Pdf", "application/pdf", ".pdf") };
            foreach (var (value, type, extension) in expected)
            {
                site.Get("ErrorLog.aspx");
                int index = Array.IndexOf(new[] { "Xls1", "Xls", "Csv", "Pdf", "Doc" }, value);
                string file = site.Post(new Dictionary<string, string> { { "rtb", index.ToString() } });
                Assert.StartsWith(type, site.ContentType);
                Assert.Contains("Errors_Log" + extension, site.Disposition);
                if (value != "Pdf")
                    Assert.Contains(marker, file);
            }
        }

        [Fact]
        public void ViewReport_runs_a_query_on_the_service_database_and_exports_it()
        {
            string marker = "report " + Guid.NewGuid().ToString("N");
            ServiceDb.Run(db => db.LogError("ViewReportTest", marker));
            var site = new SiteClient();
            site.Get("ViewReport.aspx");
            string page = site.Post(new Dictionary<string, string> { { "tbQuery", "SELECT FunctionName, Message FROM ErrorLogDB WHERE FunctionName = 'ViewReportTest'" }, { "btnGenerateReport", "Generate Report" } });
            Assert.Contains("<td>ViewReportTest</td><td>" + marker + "</td>", page);

            string csv = site.Post(new Dictionary<string, string> { { "__EVENTTARGET", "rgViewReport$mtv$cmdTop$csv" }, { "__EVENTARGUMENT", "" } });
            Assert.StartsWith("text/csv", site.ContentType);
            Assert.Contains("ViewReportTest," + marker, csv);

            site.Get("ViewReport.aspx");
            page = site.Post(new Dictionary<string, string> { { "tbQuery", "SELECT * FROM NoSuchTable" }, { "btnGenerateReport", "Generate Report" } });
            Assert.Contains("no such table", page, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void Errorpage_shows_the_error_a_page_throws()
        {
            // Opened without the unlock list, unlockresult passes null to the service, whose
            // UnlockUsersAccount throws; the site's custom errors show it through Errorpage.aspx.
            var site = new SiteClient();
            string page = site.Get("unlockresult.aspx");
            Assert.Contains("An error occurred", page);
            Assert.Contains("<span id=\"lblError\">Object reference not set to an instance of an object", page);
            Assert.Contains("UnlockUsersAccount", page);
        }
    }

    /// <summary>GalneTro's DB utilities run inside an AppDomain based in the service's folder, on its database.</summary>
    public class ServiceDb : MarshalByRefObject
    {
        public static void Run(Action<ServiceDb> action)
        {
            string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "004_AccountLockoutNotifier", "bin", "Debug"));
            var setup = new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, "AccountLockoutNotifier.exe.config") };
            AppDomain domain = AppDomain.CreateDomain("service-db", null, setup);
            try
            {
                var db = (ServiceDb)domain.CreateInstanceFromAndUnwrap(typeof(ServiceDb).Assembly.Location, typeof(ServiceDb).FullName);
                action(db);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public void AddScopeAndDc(string domainName, string dc)
        {
            if (ScopeConfiguration.GetAllScopeDetailsAsList().Exists(s => s.DomainName == domainName))
                return;
            ScopeConfiguration.AddNewScopeToDB(new ScopeDetails { DomainName = domainName, DomainDN = "DC=corp,DC=local", DomainController = dc, UserName = "svc" });
            HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = dc, domainName = domainName, isDomainController = true }, domainName);
        }

        /// <summary>A 4771 failure as the collector stores it: its reason still Processing, its failure code read.</summary>
        public void AddPreAuthFailure(string domainName, string dc, string user, string sourceIp)
        {
            var failure = new EventLogWrapper { EventID = 4771, RecordID = 4771, DCName = dc, UserName = user, SourceHostName = sourceIp, TimeGenerated = DateTime.UtcNow.AddMinutes(-1), PreauthFailureCode = "0x18", Message = new[] { user } };
            EventLogDBUtilities.UpdateEventLog(domainName, dc, new List<EventLogWrapper> { failure });
        }

        public void LogError(string function, string message)
        {
            try { throw new InvalidOperationException(message); }
            catch (Exception ex) { ErrorLog.UpdateErrorDetails(function, ex); }
        }
    }
}

namespace Security.Tests
{
    /// <summary>Draft client until the Site fixture's helper is merged: cookies, Referer, the last page's form fields.</summary>
    public class SiteClient
    {
        private readonly System.Net.CookieContainer cookies = new System.Net.CookieContainer();
        private readonly string root = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";
        private string lastPath, lastPage = string.Empty;
        public string ContentType, Disposition;

        public string Get(string path) { return Send(path, null); }

        public string Post(Dictionary<string, string> values)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(lastPage, "<input[^>]*type=\"(?:hidden|text|password|date)\"[^>]*>"))
            {
                Match name = Regex.Match(m.Value, "name=\"([^\"]*)\""), value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (name.Success)
                    fields[System.Net.WebUtility.HtmlDecode(name.Groups[1].Value)] = value.Success ? System.Net.WebUtility.HtmlDecode(value.Groups[1].Value) : "";
            }
            foreach (var pair in values)
                fields[pair.Key] = pair.Value;
            var body = new List<string>();
            foreach (var pair in fields)
                body.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value));
            return Send(lastPath, string.Join("&", body));
        }

        /// <summary>The posted name of the control whose ID ends with id on the last page.</summary>
        public string Field(string id) { return Regex.Match(lastPage, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value; }

        private string Send(string path, string body)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(new Uri(new Uri(root), path));
            request.CookieContainer = cookies;
            request.Referer = root + "Home.aspx";
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var writer = new StreamWriter(request.GetRequestStream())) writer.Write(body);
            }
            System.Net.HttpWebResponse response;
            try { response = (System.Net.HttpWebResponse)request.GetResponse(); }
            catch (System.Net.WebException e) when (e.Response != null) { response = (System.Net.HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                ContentType = response.ContentType;
                Disposition = response.Headers["Content-Disposition"] ?? "";
                lastPath = response.ResponseUri.PathAndQuery.TrimStart('/');
                return lastPage = reader.ReadToEnd();
            }
        }
    }
}
