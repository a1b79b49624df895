using System;
using System.Text.RegularExpressions;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The locked-account, logon-failure, error-log, report and error pages over HTTP through the
    /// started site and the running notifier service. Under Mono the directory cannot be reached:
    /// what the service's own handling makes of that is the result asserted.
    /// </summary>
    [Collection("Site")]
    public class SitePagesATests
    {
        private const string Actions = "ctl00$cphMainContent$rtpActions";
        private readonly SiteFixture site;

        public SitePagesATests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void AccountLockout_refresh_lists_no_account_and_the_directory_failure_is_logged()
        {
            var client = site.SignedIn(out var home);
            var page = client.Get("AccountLockout.aspx", home.Url);
            Assert.Contains("No account is locked out.", page.Element("ctl00_cphMainContent_rgLockedAccounts"));

            // Refresh asks the service for the domain's locked-out accounts: reading the directory
            // throws under Mono, the service logs it and answers with an empty table.
            page = client.Post(page, (Actions, "0"));
            Assert.StartsWith("Generated at ", Regex.Replace(page.Element("ctl00_cphMainContent_rtbGenerateTime_i1_lblGenerated"), "<[^>]+>", ""));
            Assert.Contains("No account is locked out.", page.Element("ctl00_cphMainContent_rgLockedAccounts"));
            Assert.Contains("GetCurrentlyLockedOutUsersDetailAsTable", client.Get("ErrorLog.aspx").Text);

            // Unlock with no row selected opens no result window.
            page = client.Post(page, (Actions, "1"));
            Assert.Contains("data-visible=\"0\"", page.Element("ctl00_RadWindowManager1_rwUnlockResult"));

            // A machine sent by the computer picker while no analysis waits for one analyses nothing.
            page = client.PostBack(page, "ctl00$cphMainContent$RadAjaxManager1", "ws01.corp.local");
            Assert.Contains("No account is locked out.", page.Element("ctl00_cphMainContent_rgLockedAccounts"));
        }

        [Fact]
        public void The_computer_picker_and_the_unlock_result_answer_with_the_codes_own_results()
        {
            var client = site.SignedIn(out var home);
            var lockout = client.Get("AccountLockout.aspx", home.Url);
            var picker = client.Get("selectcomputer.aspx", lockout.Url);
            Assert.Contains("Select the computer on which to analyse the lockout of", picker.Text);
            Assert.Contains("Select a computer.", client.Post(picker, ("btnOK", "OK")).Element("lblError"));

            // The unlock list AccountLockout writes ("userlist", empty here) is what the result
            // window reads; the service cannot reach the directory, so no account is unlocked.
            client.Post(lockout, (Actions, "1"));
            Assert.Contains("No account was unlocked.", client.Get("unlockresult.aspx", lockout.Url).Element("rgResult"));
        }

        [Fact]
        public void LogonFailure_lists_the_stored_failures_and_shows_the_reason_of_one()
        {
            string user = "jdoe" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // A day of its own, away from the dashboard's ranges: the pickers are set to it and Show clicked.
            DateTime day = DateTime.Today.AddDays(-40);
            site.Db.AddLogonFailures(SiteFixture.Domain, "dc1.corp.local", user, day.AddHours(12).ToUniversalTime());
            var client = site.SignedIn(out var home);

            var page = LogonFailuresOf(client, home, day);
            Match row = Regex.Match(page.Html, "id=\"(ctl00_cphMainContent_rgLogonFailures_mtv_i\\d+)\">(?:(?!</tr>)[\\s\\S])*?<td>" + user + "</td>(?:(?!</tr>)[\\s\\S])*");
            Assert.True(row.Success, "the failure is listed");
            Assert.Contains("<td>dc1.corp.local</td><td>ws01.corp.local</td>", row.Value);

            // The Reason button of that row: the nested row shows the text of its failure code
            // 0x18, not the collector's "Processing".
            page = client.PostBack(page, row.Groups[1].Value.Replace('_', '$') + "$b1");
            Assert.Contains("<td>" + user + "</td><td>" + EventLogHelper.GetReasonFromKerberoPreAuthFailureCode("0x18") + "</td>", page.Html);
        }

        /// <summary>LogonFailure with both pickers set to the day and Show clicked.</summary>
        internal static SitePage LogonFailuresOf(SiteClient client, SitePage home, DateTime day)
        {
            var page = client.Get("LogonFailure.aspx", home.Url);
            string from = Regex.Match(page.Html, "name=\"([^\"]*rdpFromDate)\"").Groups[1].Value, to = Regex.Match(page.Html, "name=\"([^\"]*rdpToDate)\"").Groups[1].Value;
            return client.Post(page, (from, day.ToString("yyyy-MM-dd")), (to, day.ToString("yyyy-MM-dd")), (Actions, "3"));
        }

        [Fact]
        public void ErrorLog_shows_the_service_log_and_exports_it()
        {
            string marker = "site test " + Guid.NewGuid().ToString("N");
            site.Db.LogError("SitePagesATests", marker);
            var client = site.NewClient();
            Assert.Contains(marker, client.Get("ErrorLog.aspx").Element("rgErrorDetails"));

            string[] values = { "Xls1", "Xls", "Csv", "Pdf", "Doc" };
            string[] starts = { "<?xml", "<html>", "ErrorTime,FunctionName,Message", "%PDF-", "<html>" };
            for (int i = 0; i < values.Length; i++)
            {
                var file = client.Post(client.Get("ErrorLog.aspx"), ("rtb", i.ToString()));
                Assert.StartsWith(starts[i], file.Html.TrimStart('\uFEFF'));
                if (values[i] != "Pdf")
                    Assert.Contains(marker, file.Html);
            }
        }

        [Fact]
        public void ViewReport_runs_a_query_on_the_service_database_and_exports_it()
        {
            string marker = "report " + Guid.NewGuid().ToString("N");
            site.Db.LogError("ViewReportTest", marker);
            var client = site.NewClient();
            var page = client.Post(client.Get("ViewReport.aspx"), ("tbQuery", "SELECT FunctionName, Message FROM ErrorLogDB WHERE FunctionName = 'ViewReportTest'"), ("btnGenerateReport", "Generate Report"));
            Assert.Contains("<td>ViewReportTest</td><td>" + marker + "</td>", page.Element("rgViewReport"));

            var csv = client.PostBack(page, "rgViewReport$mtv$cmdTop$csv");
            Assert.Contains("ViewReportTest," + marker, csv.Html);

            page = client.Post(client.Get("ViewReport.aspx"), ("tbQuery", "SELECT * FROM NoSuchTable"), ("btnGenerateReport", "Generate Report"));
            Assert.Contains("no such table", page.Element("rgViewReport"), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void Errorpage_shows_the_error_a_page_throws()
        {
            // Opened without the unlock list, unlockresult passes null to the service, whose
            // UnlockUsersAccount throws; the site's custom errors show it through Errorpage.aspx.
            var page = site.NewClient().Get("unlockresult.aspx");
            Assert.Contains("An error occurred", page.Text);
            Assert.Contains("Object reference not set to an instance of an object", page.Element("lblError"));
            Assert.Contains("UnlockUsersAccount", page.Element("lblStack"));
        }
    }
}
