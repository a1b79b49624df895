using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AccountLockoutNotifier;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;
using ElreVanAccountLockoutAnalyzerInterface;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The notifier service started in this process as the service control manager would start it:
    /// a fresh database beside GalneTro.dll holding one scope and its two DCs, then StartFunction,
    /// which brings up the remoting server and the startup timer. Tests call it through a proxy.
    /// </summary>
    public class NotifierFixture : IDisposable
    {
        public const string Domain = "corp.test";
        public static readonly string[] Dcs = { "dc1.corp.test", "dc2.corp.test" };
        public readonly string TraceFile = Path.Combine(Constants.ExecutingPath, "NotifierTests.trace.log");
        public readonly IEventAnalyzerInterface Analyzer;

        public NotifierFixture()
        {
            string sdf = SQLDBConnection.GetDBConnection();
            File.Delete(sdf);
            File.Delete(TraceFile);
            using (var db = new QuaberioDBDataContext(sdf))
                db.CreateDatabase();
            ScopeConfiguration.AddNewScopeToDB(new ScopeDetails(Domain, "DC=corp,DC=test", Dcs[0], "scopeuser", SecureStringUtil.GetSecureStringFromPasswordString("pw")));
            foreach (string dc in Dcs)
                HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = dc, domainName = Domain, isDomainController = true }, Domain);

            Tracer.InitializeTracing(TraceFile);
            Type serviceType = typeof(EventAnalyzer).Assembly.GetType("AccountLockoutNotifier.ElreVanAccountLockoutNotifier");
            object service = Activator.CreateInstance(serviceType, true);
            serviceType.GetMethod("StartFunction").Invoke(service, null);
            Analyzer = (IEventAnalyzerInterface)Activator.GetObject(typeof(IEventAnalyzerInterface), "tcp://127.0.0.1:8090/analyzer.soap");
            // The startup sequence runs on the timer; the tests start once it has run its last step.
            for (int i = 0; i < 120 && !Trace().Contains("APIEventUpdater.StartCollectEventsUsingAPI"); i++)
                Thread.Sleep(500);
        }

        /// <summary>Stops the event collector and frees port 8090 for the site's tests, which start the service as its own process.</summary>
        public void Dispose()
        {
            APIEventUpdater.StopAPIEventUpdater();
            System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(System.Runtime.Remoting.Channels.ChannelServices.GetChannel("tcpremotesample"));
        }

        public string Trace()
        {
            return File.Exists(TraceFile) ? File.ReadAllText(TraceFile) : string.Empty;
        }
    }

    public class NotifierTests : IClassFixture<NotifierFixture>
    {
        private const string Domain = NotifierFixture.Domain;
        private readonly NotifierFixture fixture;
        private readonly IEventAnalyzerInterface analyzer;

        public NotifierTests(NotifierFixture fixture)
        {
            this.fixture = fixture;
            analyzer = fixture.Analyzer;
        }

        [Fact]
        public void Startup_with_one_scope_runs_every_step_and_logs_what_the_missing_DC_stops()
        {
            string trace = fixture.Trace();
            int last = -1;
            foreach (string step in new[] { "GeneralSettingUtilities.SetEmptyMessage", "HostUtilities.StartHostUtilitiesUpdation",
                "DomainControllersSettings.InitialUpdationOfDCSettings", "ElreVanAccountLockoutAnalyzer.UpdateInitiallyLockedAccounts",
                "ADChangeNotifier.StartRegisteringDcsForADNotification", "APIEventUpdater.StartCollectEventsUsingAPI" })
            {
                int at = trace.IndexOf("Enter " + step, last + 1, StringComparison.Ordinal);
                Assert.True(at > last, step + " did not run in its turn");
                last = at;
            }
            Assert.True(((EventAnalyzer)analyzer).CheckServiceStatus());
            Assert.Equal(string.Empty, GeneralSettingUtilities.GetServiceErrorMessage());
            List<string> failedSteps = analyzer.GetErrorDetails().Rows.Cast<DataRow>().Select(row => string.Join("|", row.ItemArray)).ToList();
            Assert.Contains(failedSteps, row => row.Contains("InitialUpdationOfDCSettings"));
            Assert.Contains(failedSteps, row => row.Contains("UpdateInitiallyLockedAccounts"));
        }

        [Fact]
        public void Scopes_are_listed_and_updated()
        {
            Assert.Contains(analyzer.GetListOfScopeDetailsAsString(), scope => ScopeDetails.GetScopeDetails(scope).DomainName == Domain);
            ScopeDetails scope1 = ScopeDetails.GetScopeDetails(analyzer.GetScopeDetailAsStringForThisDomain(Domain));
            scope1.UserName = "svc-lockout";
            scope1.DomainController = NotifierFixture.Dcs[1];
            analyzer.UpdateScopeDetails(ScopeDetails.GetScopeDetailAsXElement(scope1).ToString());

            ScopeDetails stored = ScopeDetails.GetScopeDetails(analyzer.GetScopeDetailAsStringForThisDomain(Domain));
            Assert.Equal("svc-lockout", stored.UserName);
            Assert.Equal(NotifierFixture.Dcs[1], stored.DomainController);
            Assert.Equal("pw", SecureStringUtil.GetPasswordStringFromSecureString(stored.Password));
        }

        [Fact]
        public void Domain_controllers_not_to_use_are_saved_and_left_out_of_the_ones_to_use()
        {
            Assert.Equal(NotifierFixture.Dcs, analyzer.GetDomainControllersToUse(Domain).OrderBy(dc => dc));
            string message;
            analyzer.SaveNotToUseDomainControllers(Domain, new List<string> { NotifierFixture.Dcs[1] }, out message);
            Assert.Equal(new[] { NotifierFixture.Dcs[1] }, analyzer.GetNotToUseDomainController(Domain));
            Assert.Equal(new[] { NotifierFixture.Dcs[0] }, analyzer.GetDomainControllersToUse(Domain));
        }

        [Fact]
        public void Mail_server_settings_are_saved_loaded_and_tested_against_an_SMTP_server()
        {
            using (var smtp = new SmtpSink())
            {
                var settings = new MailServerData { SMTPServer = "127.0.0.1", SMTPPort = smtp.Port, UserName = "alerts@corp.test", Password = "", TimeOut = 30, isHighPriority = true };
                string message;
                Assert.True(analyzer.SaveMaileServerSettingsData(settings, out message), message);
                MailServerData loaded = analyzer.LoadMailServerSettingsData();
                Assert.Equal(new object[] { "127.0.0.1", (decimal)smtp.Port, "alerts@corp.test", 30m, true },
                    new object[] { loaded.SMTPServer, loaded.SMTPPort, loaded.UserName, loaded.TimeOut, loaded.isHighPriority });

                Assert.True(analyzer.TestMailServerSettings(loaded, out message), message);
                Assert.Contains("alerts@corp.test", Assert.Single(smtp.Mails).To);
                smtp.Dispose();
                Assert.False(analyzer.TestMailServerSettings(loaded, out message));
                Assert.StartsWith("Cannot send the test mail", message);
            }
        }

        [Fact]
        public void General_settings_are_saved_and_loaded()
        {
            var settings = new GeneralSettingsData { isAutomaticUnlockEnabled = true, isMailNotifyOnAccountLockoutEnabled = true, TargetMailIDs = new List<string> { "a@corp.test", "b@corp.test" } };
            string message;
            Assert.True(((EventAnalyzer)analyzer).SaveGeneralSettings(settings, out message), message);
            GeneralSettingsData loaded = ((EventAnalyzer)analyzer).LoadGeneralSettings();
            Assert.True(loaded.isAutomaticUnlockEnabled && loaded.isMailNotifyOnAccountLockoutEnabled);
            Assert.Equal(settings.TargetMailIDs, loaded.TargetMailIDs);
            Assert.Equal(EnvironmentInfo.InstalledMachineOSType.ToString(), loaded.InstalledMachineOS);
        }

        [Fact]
        public void Without_a_licence_the_trial_admits_only_the_built_in_administrator()
        {
            Dictionary<string, string> parameters;
            Assert.Equal(string.Empty, analyzer.GetRegisteredLicense());
            Assert.Equal(ServiceCodes.TrialLicense, analyzer.CheckLicense(out parameters));
            string message;
            bool isRootAdmin;
            Assert.True(analyzer.IsAuthenticatedAdmin("Admin", "admin", out message, out isRootAdmin));
            Assert.True(isRootAdmin);
            Assert.False(analyzer.IsAuthenticatedAdmin("admin", "wrong", out message, out isRootAdmin));
            Assert.Equal("You are not authenticated.", message);
        }

        [Fact]
        public void Lockout_and_unlock_history_tables_list_the_stored_lockouts()
        {
            DateTime day = new DateTime(2024, 3, 5, 0, 0, 0, DateTimeKind.Utc);
            Lockout("jdoe", day.AddHours(9));
            Lockout("asmith", day.AddHours(11));
            AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked(Domain, NotifierFixture.Dcs[0], "asmith", UnlockType.UnlockedByTool.ToString());

            DataTable lockouts = analyzer.GettingAccountLockoutHistoryTable(Domain, day, day.AddDays(1));
            Assert.Equal(new[] { "asmith", "jdoe" }, lockouts.Rows.Cast<DataRow>().Select(row => (string)row["User Name"]));
            Assert.Equal(day.AddHours(11).ToLocalTime(), lockouts.Rows[0]["Lockout Time"]);
            DataRow unlocked = analyzer.GettingAccountUnlockHistoryTable(Domain, day, day.AddDays(1)).Rows.Cast<DataRow>().Single();
            Assert.Equal("asmith", unlocked["User Name"]);
            Assert.Equal("UnlockedByTool", unlocked["Unlockout Type"]);

            Dictionary<DateTime, int> counts = analyzer.GetLockedAccountsCountsWithDates(Domain, day, day.AddDays(1));
            Assert.Equal(2, counts[day.Date]);
            Assert.Equal(0, counts[day.Date.AddDays(1)]);
        }

        [Fact]
        public void Stored_pre_authentication_failures_are_counted_per_date_listed_and_explained()
        {
            DateTime day = new DateTime(2024, 4, 8, 0, 0, 0, DateTimeKind.Utc);
            var failure = new EventLogWrapper { EventID = 4771, RecordID = 77, DCName = NotifierFixture.Dcs[0], TimeGenerated = day.AddHours(8),
                Message = new[] { "jdoe", "-", "-", "-", "0x18", "-", "::ffff:10.0.0.8" }, PreauthFailureCode = "0x18" };
            EventLogDBUtilities.UpdateEventLog(Domain, NotifierFixture.Dcs[0], new List<EventLogWrapper> { failure });

            Dictionary<DateTime, int> counts = analyzer.GetLogonFailuresCountWithDate(Domain, day, day.AddDays(1));
            Assert.Equal(new[] { 1, 0 }, new[] { counts[day.Date], counts[day.Date.AddDays(1)] });
            string message;
            DataRow row = analyzer.GetPreAuthenticationLogonFailures(Domain, day.ToLocalTime(), day.AddDays(1).ToLocalTime(), out message).Rows.Cast<DataRow>().Single();
            Assert.Equal("jdoe", row["UserName"]);
            string reason = analyzer.GetReasonForPreAuthenticationFailure(Domain, long.Parse((string)row["ItemIndex"]), out message);
            Assert.Equal(EventLogHelper.GetReasonFromKerberoPreAuthFailureCode("0x18"), reason);
            Assert.NotEqual(string.Empty, reason);
        }

        [Fact]
        public void Error_log_and_report_query_read_the_database()
        {
            try
            {
                throw new InvalidOperationException("probe " + Guid.NewGuid());
            }
            catch (Exception ex)
            {
                ErrorLog.UpdateErrorDetails("NotifierTests", ex);
                Assert.Contains(analyzer.GetErrorDetails().Rows.Cast<DataRow>(), row => string.Join("|", row.ItemArray).Contains(ex.Message));
            }

            Lockout("report-user", new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc));
            DataTable report = analyzer.GetReportDetails("SELECT UserName, Status FROM LockedAccountDetail WHERE UserName = 'report-user'");
            Assert.Equal("AccountLocked", report.Rows.Cast<DataRow>().Single()["Status"]);
            Assert.Equal("Messages", analyzer.GetReportDetails("SELECT * FROM NoSuchTable").Columns[0].ColumnName);
        }

        private static void Lockout(string user, DateTime lockoutTime)
        {
            bool isStored;
            AccountLockoutDBUtilities.UpdateLockedAccountDetail(new LockoutUserDetail { domainName = Domain, samAccountName = user, displayName = user, dcName = NotifierFixture.Dcs[0],
                siteName = "Default-First-Site-Name", lockoutTime = lockoutTime, lockoutDuration = 30, lockoutThreshold = 5 }, AccountStatus.AccountLocked, out isStored);
        }
    }
}
