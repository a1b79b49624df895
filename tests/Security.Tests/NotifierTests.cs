using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// Domain of the single scope seeded by the constructor; the tests use it to find that
        /// scope again.
        /// </summary>
        public const string Domain = "corp.test";
        /// <summary>
        /// Both are registered as domain controllers of Domain; the first one is also the scope's
        /// DC.
        /// </summary>
        public static readonly string[] Dcs = { "dc1.corp.test", "dc2.corp.test" };
        /// <summary>
        /// The poll in the constructor and the first test read this file.
        /// </summary>
        public readonly string TraceFile = Path.Combine(Constants.ExecutingPath, "NotifierTests.trace.log");
        public readonly IEventAnalyzerInterface Analyzer;

        public NotifierFixture()
        {
            // The returned connection string is also used as a file path; deleting it first makes
            // every run start from an empty database.
            string sdf = SQLDBConnection.GetDBConnection();
            File.Delete(sdf);
            File.Delete(TraceFile);
            using (var db = new QuaberioDBDataContext(sdf))
                db.CreateDatabase();
            // Added before the service starts, so its startup steps see exactly one scope.
            ScopeConfiguration.AddNewScopeToDB(new ScopeDetails(Domain, "DC=corp,DC=test", Dcs[0], "scopeuser", SecureStringUtil.GetSecureStringFromPasswordString("pw")));
            foreach (string dc in Dcs)
                HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = dc, domainName = Domain, isDomainController = true }, Domain);

            // Tracing starts after the seeding, so the trace holds only the service's own calls.
            Tracer.InitializeTracing(TraceFile);
            Type serviceType = typeof(EventAnalyzer).Assembly.GetType("AccountLockoutNotifier.ElreVanAccountLockoutNotifier");
            // The true argument lets Activator use a non-public parameterless constructor.
            object service = Activator.CreateInstance(serviceType, true);
            serviceType.GetMethod("StartFunction").Invoke(service, null);
            // This only builds a proxy; nothing connects until the first call on Analyzer.
            Analyzer = (IEventAnalyzerInterface)Activator.GetObject(typeof(IEventAnalyzerInterface), "tcp://127.0.0.1:8090/analyzer.soap");
            // The startup sequence runs on the timer; the tests start once it has run its last step.
            for (int i = 0; i < 120 && !Trace().Contains("APIEventUpdater.StartCollectEventsUsingAPI"); i++)
                Thread.Sleep(500);
        }

        /// <summary>Stops the event collector and frees port 8090 for the site's tests, which start the service as its own process.</summary>
        public void Dispose()
        {
            APIEventUpdater.StopAPIEventUpdater();
            // Unregisters the channel named "tcpremotesample" that StartFunction registered.
            System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(System.Runtime.Remoting.Channels.ChannelServices.GetChannel("tcpremotesample"));
        }

        public string Trace()
        {
            return File.Exists(TraceFile) ? File.ReadAllText(TraceFile) : string.Empty;
        }
    }

    /// <summary>
    /// IClassFixture gives both tests the same fixture, so the service starts once for the class.
    /// </summary>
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
                // Each search starts just past the previous match, so the steps must appear in
                // this order. For example, if SetEmptyMessage is entered at 120, HostUtilities is
                // searched from 121; a miss returns -1 and fails the assertion.
                int at = trace.IndexOf("Enter " + step, last + 1, StringComparison.Ordinal);
                Assert.True(at > last, step + " did not run in its turn");
                last = at;
            }
            // The failing steps do not show up in the service's error message; they appear only in
            // the error details checked below.
            Assert.Equal(string.Empty, GeneralSettingUtilities.GetServiceErrorMessage());
            // Each error row is flattened to one pipe-joined string, so a step name matches
            // whichever column holds it.
            List<string> failedSteps = analyzer.GetErrorDetails().Rows.Cast<DataRow>().Select(row => string.Join("|", row.ItemArray)).ToList();
            Assert.Contains(failedSteps, row => row.Contains("InitialUpdationOfDCSettings"));
            Assert.Contains(failedSteps, row => row.Contains("UpdateInitiallyLockedAccounts"));
        }

        [Fact]
        public void Scopes_are_listed_and_updated()
        {
            // The same domain and user again adds no row and keeps the stored password; a scope
            // without credentials reads back with none.
            ScopeConfiguration.AddNewScopeToDB(new ScopeDetails(Domain, "DC=corp,DC=test", NotifierFixture.Dcs[0], "scopeuser", SecureStringUtil.GetSecureStringFromPasswordString("other")));
            // A scope with no user name or password, read back below.
            ScopeConfiguration.AddNewScopeToDB(new ScopeDetails("bare.test", "DC=bare,DC=test", "dc1.bare.test", null, null));
            // Exactly one listed scope has the fixture's domain, so the second add did not create
            // a duplicate.
            Assert.Single(analyzer.GetListOfScopeDetailsAsString(), scope => ScopeDetails.GetScopeDetails(scope).DomainName == Domain);
            Assert.Null(ScopeDetails.GetScopeDetails(analyzer.GetScopeDetailAsStringForThisDomain("bare.test")).Password);
            // An unknown domain still yields a string that parses, but to details with no domain
            // name.
            Assert.True(string.IsNullOrEmpty(ScopeDetails.GetScopeDetails(analyzer.GetScopeDetailAsStringForThisDomain("missing.test")).DomainName));

            ScopeDetails scope1 = ScopeDetails.GetScopeDetails(analyzer.GetScopeDetailAsStringForThisDomain(Domain));
            scope1.UserName = "svc-lockout";
            scope1.DomainController = NotifierFixture.Dcs[1];
            // Updates travel to the service as the scope's XML text.
            analyzer.UpdateScopeDetails(ScopeDetails.GetScopeDetailAsXElement(scope1).ToString());

            ScopeDetails stored = ScopeDetails.GetScopeDetails(analyzer.GetScopeDetailAsStringForThisDomain(Domain));
            Assert.Equal("svc-lockout", stored.UserName);
            Assert.Equal(NotifierFixture.Dcs[1], stored.DomainController);
            // The stored password is still the first one, "pw", not the "other" from the repeated
            // add.
            Assert.Equal("pw", SecureStringUtil.GetPasswordStringFromSecureString(stored.Password));
            // The raw column differs from "pw", so the password is not stored as plain text.
            using (var wrapper = new DBWrapper())
                Assert.NotEqual("pw", wrapper.DB.ScopeDetailsTables.Single(s => s.DomainDB.Name == Domain).Password);
        }
    }
}
