/*
 * Runs the lockout database code against a real SQL Server Compact file, calling it as the service
 * and setup do and reading the rows back. DatabaseFixture deletes and recreates the default
 * database once, and the xUnit "Database" collection hands that one instance to every test in
 * DatabaseTests, so the tests share the file and do not run in parallel. Every test but the first
 * adds its own domain through AddDomainWithDc under a name no other test uses, so most counts see
 * only that test's rows; the first test works on a separate file in a temporary folder. Scope and
 * Event build the inputs the utilities take, and checks go through the utilities' read methods or
 * straight to the tables through DBWrapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ElreVan.ElreVanSystem.Security;
using AccountLockoutNotifier;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Makes the database the code opens when no SQL Server name is stored (ElreVanALAD.sdf beside
    /// GalneTro.dll) as ALASetup's QuaberioDBUtil does for the Compact edition.
    /// </summary>
    public sealed class DatabaseFixture
    {
        /// <summary>
        /// A field initializer, so the path is resolved before the constructor stores any server
        /// information.
        /// </summary>
        public readonly string Path = SQLDBConnection.GetDBConnection();

        public DatabaseFixture()
        {
            using (var db = new QuaberioDBDataContext(Path))
            {
                // A file left by an earlier run is deleted first, so every run starts from empty
                // tables.
                if (db.DatabaseExists())
                    db.DeleteDatabase();
                db.CreateDatabase();
            }
            // Stores the Compact edition as the server kind, with the other text fields empty and
            // the current UTC time as a string; the first test asserts the resolved path is the
            // same afterwards.
            SQLDBConnection.StoreSqlServerinfo(string.Empty, "SqlCompactEdition", string.Empty, DateTime.Now.ToUniversalTime().ToString());
        }
    }

    /// <summary>
    /// xUnit creates one DatabaseFixture before the first test of this collection and passes the
    /// same instance to every class marked [Collection("Database")].
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }

    /// <summary>GalneTro's database jobs, called as the service and setup call them.</summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        private readonly DatabaseFixture fixture;

        public DatabaseTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// DomainDN is derived from the dotted name: "setup.local" becomes "DC=setup,DC=local", the
        /// value the first test checks. The domain controller is always "dc1." plus the domain, and
        /// a null password stays null instead of being turned into a SecureString.
        /// </summary>
        private static ScopeDetails Scope(string domain, string user, string password)
        {
            return new ScopeDetails
            {
                DomainName = domain, DomainDN = "DC=" + domain.Replace(".", ",DC="), DomainController = "dc1." + domain, UserName = user,
                Password = password == null ? null : SecureStringUtil.GetSecureStringFromPasswordString(password), IsDomainAdmin = true,
            };
        }

        /// <summary>
        /// Adds the domain's scope with fixed admin credentials, then each named host as a
        /// reachable Server2008 domain controller of that domain; with no names, as for the mail,
        /// lock and reason domains, only the scope is stored.
        /// </summary>
        private static void AddDomainWithDc(string domain, params string[] dcs)
        {
            ScopeConfiguration.AddNewScopeToDB(Scope(domain, "admin", "pw"));
            foreach (string dc in dcs)
                HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = dc, domainName = domain, isDomainController = true, hostOSType = OSType.Server2008, pingStatus = "Reachable" }, domain);
        }

        /// <summary>
        /// Every event comes from "dc1" with the same source host, reason and pre-authentication
        /// failure code; Message holds the user name and that code, which the events test expects
        /// to read back unchanged.
        /// </summary>
        private static EventLogWrapper Event(int id, long record, string user, DateTime time, bool otherDc = false)
        {
            return new EventLogWrapper { EventID = id, RecordID = record, UserName = user, TimeGenerated = time, DCName = "dc1", SourceHostName = "10.0.0.7",
                Message = new[] { user, "0x18" }, Reason = "wrong password", PreauthFailureCode = "0x18", IsOtherDcWithPrimaryAuth = otherDc };
        }

        [Fact]
        public void Setup_creates_the_database_and_writes_its_first_rows_into_the_file_it_names()
        {
            // The fixture's file must exist where the code now resolves the database.
            Assert.Equal(fixture.Path, SQLDBConnection.GetDBConnection());
            Assert.True(File.Exists(fixture.Path));

            // A unique temporary folder keeps this setup run away from the shared fixture file;
            // the finally block removes it whatever the assertions do.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ala-setup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = System.IO.Path.Combine(folder, SQLDBConnection.ElreVanALADBName + ".sdf");
            try
            {
                // Two passes: the first leaves "old.local" behind, so the second pass finding zero
                // domains shows that DeleteDatabase and CreateDatabase give an empty database. The
                // second pass's own "old.local" stays, which is why two domains are expected
                // below.
                for (int install = 0; install < 2; install++)   // a reinstall starts empty
                    using (var db = new QuaberioDBDataContext(path))
                    {
                        if (db.DatabaseExists())
                            db.DeleteDatabase();
                        db.CreateDatabase();
                        Assert.Equal(0, db.DomainDBs.Count());
                        db.DomainDBs.InsertOnSubmit(new DomainDB { Name = "old.local" });
                        db.SubmitChanges();
                    }

                // These overloads take the file path explicitly, so nothing here touches the
                // fixture's database.
                ScopeConfiguration.AddNewScopeToDB(Scope("setup.local", "admin", "S3cret!"), path);
                HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = "alahost", domainName = "setup.local", hostOSType = OSType.Windows7 }, "setup.local", path);
                // This host names a domain that has no scope; the single-computer check below
                // expects it not to be stored.
                HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = "nohost", hostOSType = OSType.Windows7 }, "unknown.local", path);

                using (var wrapper = new DBWrapper(path))
                {
                    var db = wrapper.DB;
                    Assert.Equal(new[] { "old.local", "setup.local" }, db.DomainDBs.Select(d => d.Name).OrderBy(n => n).ToArray());
                    var scope = db.ScopeDetailsTables.Single();
                    Assert.Equal("DC=setup,DC=local", scope.DomainDB.DomainDN);
                    // The password goes into the table in some form other than the plain text
                    // given.
                    Assert.NotEqual("S3cret!", scope.Password);
                    var host = db.Computers.Single();
                    // The OS type is stored as its enum name, and the computer is tied to the
                    // domain row the scope created.
                    Assert.Equal(new object[] { "alahost", "Windows7", scope.DomainId }, new object[] { host.Name, host.OSType, host.DomainId });
                    // Apart from domains, scopes and computers, setup must leave every other table
                    // empty; the sum is zero only if each count is.
                    Assert.Equal(0, db.DCSettings.Count() + db.EventLogs.Count() + db.LockedAccountDetails.Count() + db.LockoutReasonTables.Count()
                        + db.PossibleSourcesTables.Count() + db.ConfigMailServers.Count() + db.GeneralSettings.Count() + db.NotifyRegistrationFailedDCs.Count()
                        + db.SendingMailNotificationFailureLogs.Count() + db.ErrorLogDBs.Count());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Computers_are_stored_and_updated_and_dc_settings_keep_the_record_position_per_dc()
        {
            AddDomainWithDc("dcs.local", "dc1", "dc2", "dc3");
            // Updates dc1 with the domain in upper case and isDomainController false; the
            // assertion below expects the domain still stored as "dcs.local", the
            // domain-controller flag still true, and the OS, ping and permission values replaced.
            HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = "dc1", isDomainController = false, hostOSType = OSType.Server2003, pingStatus = "Unreachable", PermissionStatus = "Insufficient" }, "DCS.LOCAL");

            // Looked up as "DC1", so host names match without regard to case.
            HostDetail dc1 = HostUtilities.GetHostDetail("DC1");
            Assert.Equal(new object[] { "dc1", "dcs.local", true, OSType.Server2003, "Unreachable", "Insufficient" },
                new object[] { dc1.hostName, dc1.domainName, dc1.isDomainController, dc1.hostOSType, dc1.pingStatus, dc1.PermissionStatus });
            Assert.Null(HostUtilities.GetHostDetail("nosuchhost"));

            // The largest unsigned record number must round-trip unchanged, so the stored position
            // keeps the full uint range; the time passed carries milliseconds.
            DomainControllersSettings.SetLastRecordIDForThisDC("dcs.local", "dc3", uint.MaxValue, new DateTime(2024, 3, 5, 10, 20, 30, 123));
            Assert.Equal(uint.MaxValue, DomainControllersSettings.GetLastRecordIDForThisDC("dcs.local", "dc3"));
        }

        [Fact]
        public void General_settings_are_saved_as_the_service_does_and_mail_failures_are_listed_per_lockout()
        {
            // Clears the stored service error message; ServiceErrorMessage is read back below and
            // expected to be the empty string.
            GeneralSettingUtilities.SetEmptyMessage();
            var data = new GeneralSettingsData { isAutomaticUnlockEnabled = true, isMailNotifyOnAccountLockoutEnabled = true, TargetMailIDs = new List<string> { "ops@localhost", "refused@localhost" } };
            data.ServiceErrorMessage = GeneralSettingUtilities.GetServiceErrorMessage();
            data.MailBody = GeneralSettingUtilities.GetLockoutNotifyMailBody();
            data.MailNotificationSubject = GeneralSettingUtilities.GetLockoutMailNotifySubject();
            data.InstalledMachineOS = "Windows7";
            // Saved twice on purpose: the count below expects one MailNotifySubject row, so a
            // second save updates the rows instead of adding more.
            GeneralSettingUtilities.SaveGeneralSettings(data);
            GeneralSettingUtilities.SaveGeneralSettings(data);

            var loaded = GeneralSettingUtilities.LoadGeneralSettings();
            // Subject and body come back as the defaults fetched above, together with the OS text
            // and both switches.
            Assert.Equal(new object[] { "", "Windows7", "Account Lockout", "Your account has been locked out.", true, true },
                new object[] { loaded.ServiceErrorMessage, loaded.InstalledMachineOS, loaded.MailNotificationSubject, loaded.MailBody, loaded.isAutomaticUnlockEnabled, loaded.isMailNotifyOnAccountLockoutEnabled });
            Assert.Equal(data.TargetMailIDs, loaded.TargetMailIDs);
            using (var wrapper = new DBWrapper())
                Assert.Equal(1, wrapper.DB.GeneralSettings.Count(s => s.Name == "MailNotifySubject"));

            AddDomainWithDc("mail.local");
            var lockoutTime = new DateTime(2024, 4, 1, 8, 0, 0, DateTimeKind.Utc);
            bool stored;
            // The id of this lockout row is what the mail failure log below is tied to.
            long id = AccountLockoutDBUtilities.UpdateLockedAccountDetail(new LockoutUserDetail { domainName = "mail.local", samAccountName = "jmail", lockoutTime = lockoutTime, lockoutDuration = 30, lockoutThreshold = 5 }, AccountStatus.AccountLocked, out stored);
            using (var sink = new SmtpSink())
            {
                string message;
                // Points the mail server at the SmtpSink's port; message receives whatever text
                // the save reports and is not checked.
                MailServerSettings.SaveMaileServerSettingsDataInDB(new MailServerData { UserName = "ala@localhost", SMTPServer = "127.0.0.1", SMTPPort = sink.Port, TimeOut = 10000 }, out message);
                // The refused address listed twice still gives the one failure row below.
                GeneralSettingUtilities.SendAccountLockoutDetailMail("mail.local", "jmail", "J Mail", lockoutTime, loaded.TargetMailIDs.Concat(new[] { "refused@localhost" }).ToList(), id, "OU=x");
                // Exactly one mail arrives and only the first target is its recipient, so the
                // refused address receives nothing.
                var mail = sink.Mails.Single();
                Assert.Equal("ops@localhost", mail.To.Single());
                Assert.Contains("Account Lockout", mail.Data);
            }

            // A window ending exactly at the lockout time finds the failure row, and the one
            // below, starting a second after it, does not; the failure is listed by the lockout's
            // time.
            var table = GeneralSettingUtilities.GetMailNotifyFailureTable(lockoutTime.AddMinutes(-1), lockoutTime);
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("jmail", table.Rows[0]["User Name"]);
            // The failure text starts with the refused address and " : ", followed by whatever the
            // send reported.
            Assert.StartsWith("refused@localhost : ", (string)table.Rows[0]["Mail notification failure info"]);
            Assert.Equal(0, GeneralSettingUtilities.GetMailNotifyFailureTable(lockoutTime.AddSeconds(1), lockoutTime.AddDays(1)).Rows.Count);
        }

        [Fact]
        public void A_lockout_is_stored_once_listed_by_day_and_an_unlocked_row_leaves_the_locked_list()
        {
            AddDomainWithDc("lock.local");
            // 23:59:59.999 plus 4321 ticks (0.4321 ms), so 0.5679 ms before midnight and finer
            // than a millisecond: the lookups below must still match this time, and the per-day
            // count must place it on its own day rather than the next.
            var first = new DateTime(2024, 5, 6, 23, 59, 59, 999).AddTicks(4321);
            Func<DateTime, LockoutUserDetail> detail = time => new LockoutUserDetail { domainName = "lock.local", samAccountName = "jdoe", dcName = "dc1", displayName = "J Doe", lockoutTime = time, lockoutDuration = 30, lockoutThreshold = 3, siteName = "HQ" };
            bool stored;
            // A new row gives stored false; repeating the same lockout returns the same id with
            // stored true, so stored reports that the lockout was already there.
            long id = AccountLockoutDBUtilities.UpdateLockedAccountDetail(detail(first), AccountStatus.AccountLocked, out stored);
            Assert.False(stored);
            Assert.Equal(id, AccountLockoutDBUtilities.UpdateLockedAccountDetail(detail(first), AccountStatus.AccountLocked, out stored));
            Assert.True(stored);
            // A domain with no scope gives -1.
            Assert.Equal(-1, AccountLockoutDBUtilities.UpdateLockedAccountDetail(new LockoutUserDetail { domainName = "none.local" }, AccountStatus.AccountLocked, out stored));

            // Domain and account are given in other cases than stored and still match.
            var read = AccountLockoutDBUtilities.GetLockoutUserDetail("LOCK.local", "JDOE", first, AccountStatus.AccountLocked);
            Assert.Equal(new object[] { id, "lock.local", "jdoe", "dc1", "HQ", 3 }, new object[] { read.lockedItemId, read.domainName, read.samAccountName, read.dcName, read.siteName, read.lockoutThreshold });
            Assert.Equal(id, AccountLockoutDBUtilities.GetLockoutUserDetailForThisLockedItemId("lock.local", id).lockedItemId);

            // The service's sweep: every row of the domain unlocked, then the still-locked account set back.
            AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlockedForThisDomain("lock.local");
            Assert.Null(AccountLockoutDBUtilities.GetLockoutUserDetail("lock.local", "jdoe", first, AccountStatus.AccountLocked));
            // After the sweep, reporting the same lockout again returns the original id with
            // stored true, so the row is set back to locked rather than duplicated.
            Assert.Equal(id, AccountLockoutDBUtilities.UpdateLockedAccountDetail(detail(first), AccountStatus.AccountLocked, out stored));
            Assert.True(stored);

            // Unlocked by the service: out of the locked list; the next lockout gets its own row, and its unlock marks that row.
            AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked("lock.local", "dc1", "jdoe", "ByService");
            Assert.Null(AccountLockoutDBUtilities.GetLockoutUserDetail("lock.local", "jdoe", first, AccountStatus.AccountLocked));
            var unlocked = AccountLockoutDBUtilities.GetLockoutUserDetail("lock.local", "jdoe", first, AccountStatus.AccountUnlocked);
            Assert.Equal("ByService", unlocked.unlockType);
            Assert.True(unlocked.unlockTime.HasValue);

            // Two hours after 23:59:59.999… is 01:59:59.999… on the next day, which the per-day
            // count below relies on.
            var second = first.AddHours(2);
            // A lockout after the unlock gets a new row (stored false, a new id) instead of
            // reviving the unlocked one.
            long next = AccountLockoutDBUtilities.UpdateLockedAccountDetail(detail(second), AccountStatus.AccountLocked, out stored);
            Assert.False(stored);
            Assert.NotEqual(id, next);
            // The Manual unlock lands on the new locked row only; the earlier row keeps ByService.
            AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked("lock.local", "dc1", "jdoe", "Manual");
            Assert.Equal("Manual", AccountLockoutDBUtilities.GetLockoutUserDetailForThisLockedItemId("lock.local", next).unlockType);
            Assert.Equal("ByService", AccountLockoutDBUtilities.GetLockoutUserDetailForThisLockedItemId("lock.local", id).unlockType);

            Assert.Equal(new[] { id, next }, AccountLockoutDBUtilities.GetLockoutUserDetailAsList("lock.local", first, second).Select(d => d.lockedItemId).OrderBy(i => i));
            // The range runs from midnight of the day before the first lockout to the second
            // lockout, covering three days: none on the day before, one on the first lockout's day
            // and one on the next day; hence 0, 1, 1 in date order.
            var perDay = AccountLockoutDBUtilities.GetLockedItemsWithDate("lock.local", first.Date.AddDays(-1), second);
            Assert.Equal(new[] { 0, 1, 1 }, perDay.OrderBy(p => p.Key).Select(p => p.Value));
            // The middle key is the first lockout's date, so a time just before midnight is
            // counted on its own day.
            Assert.Equal(first.Date, perDay.Keys.OrderBy(k => k).ElementAt(1));
        }

        [Fact]
        public void Reasons_and_possible_sources_are_kept_per_locked_item()
        {
            AddDomainWithDc("reason.local");
            var time = new DateTime(2024, 6, 1, 9, 0, 0);
            bool stored;
            long id = AccountLockoutDBUtilities.UpdateLockedAccountDetail(new LockoutUserDetail { domainName = "reason.local", samAccountName = "jr", lockoutTime = time, lockoutDuration = 0, lockoutThreshold = 2 }, AccountStatus.AccountLocked, out stored);
            // Two failures, records 10 and 11, at 20 and 10 seconds before the lockout, both with
            // Event's reason "wrong password".
            var events = new List<EventLogWrapper> { Event(4771, 10, "jr", time.AddSeconds(-20)), Event(4771, 11, "jr", time.AddSeconds(-10)) };

            long reasonId = AccountLockoutDBUtilities.UpdateLockoutReasonTable(id, events, "reason.local");
            events[1].Reason = "expired password";
            // Calling again with one reason changed returns the same reason id; the list read
            // below shows record 11's reason replaced rather than a third row added.
            Assert.Equal(reasonId, AccountLockoutDBUtilities.UpdateLockoutReasonTable(id, events, "reason.local"));
            // The reason row is found by a failure time it holds; the lockout time itself matches
            // none and gives -1.
            Assert.Equal(reasonId, AccountLockoutDBUtilities.GetLockoutReasonTableIDForThisLockedAccountId(id, time.AddSeconds(-10)));
            Assert.Equal(-1, AccountLockoutDBUtilities.GetLockoutReasonTableIDForThisLockedAccountId(id, time));
            var reasons = AccountLockoutDBUtilities.GetLockoutReasonTableAsListForThisLockedItemId("reason.local", id).OrderBy(r => r.FailureTime).ToList();
            Assert.Equal(new[] { "wrong password", "expired password" }, reasons.Select(r => r.Reason));
            Assert.Equal(new long?[] { 10, 11 }, reasons.Select(r => (long?)r.RecordId));

            var sources = new PossibleLockoutSources();
            sources.dictPossibleLockoutSources["Services"] = new List<string> { "svc1", "svc2" };
            sources.dictPossibleLockoutSources["Tasks"] = new List<string>();
            // Stored first with Tasks empty, then again once Tasks holds "nightly"; the result
            // string and the single row counted below show the second call replaces the first.
            AccountLockoutDBUtilities.UpdatePossibleLockoutSources("reason.local", sources, id, reasonId, null);
            sources.dictPossibleLockoutSources["Tasks"].Add("nightly");
            AccountLockoutDBUtilities.UpdatePossibleLockoutSources("reason.local", sources, id, reasonId, null);
            // Each category is written as its name, " : ", its entries joined by " , ", then "|".
            Assert.Equal("Services : svc1 , svc2|Tasks : nightly|", AccountLockoutDBUtilities.GetPossibleLockoutSources("reason.local", id, reasonId, null));
            // A reason id with no stored sources gives an empty string rather than null.
            Assert.Equal("", AccountLockoutDBUtilities.GetPossibleLockoutSources("reason.local", id, reasonId + 1000, null));
            using (var wrapper = new DBWrapper())
                Assert.Equal(1, wrapper.DB.PossibleSourcesTables.Count(p => p.LockedItemId == id));
        }

        [Fact]
        public void Events_are_stored_counted_per_day_and_read_back_for_a_locked_user()
        {
            AddDomainWithDc("events.local", "evdc1", "evdc2");
            var lockout = new DateTime(2024, 7, 2, 10, 0, 0);
            // Record 1 is a day early, 2 to 4 fall in the three minutes before the lockout (4
            // marked as from another DC with primary authentication), 5 comes after it, 6 belongs
            // to another user, and 7 is the 4740 event ten seconds after the lockout.
            var events = new List<EventLogWrapper>
            {
                Event(4771, 1, "jev", lockout.AddDays(-1)),
                Event(4771, 2, "jev", lockout.AddMinutes(-3)),
                Event(4768, 3, "jev", lockout.AddMinutes(-2)),
                Event(675, 4, "jev", lockout.AddMinutes(-1), otherDc: true),
                Event(4771, 5, "jev", lockout.AddMinutes(1)),
                Event(4771, 6, "other", lockout.AddMinutes(-1)),
                Event(4740, 7, "jev", lockout.AddSeconds(10)),
            };
            EventLogDBUtilities.UpdateEventLog("events.local", "evdc1", events);
            // "nodc" is not a stored computer; the total of eight rows at the end shows nothing
            // from this call was kept.
            EventLogDBUtilities.UpdateEventLog("events.local", "nodc", events);

            // The domain is given in upper case. Keys are the three dates from the day before to
            // the day after, so 1, 4, 0 are the counts for the day before, the lockout day and the
            // day after.
            var perDay = EventLogDBUtilities.GetLogonFailuresCountWithDate("EVENTS.local", lockout.Date.AddDays(-1), lockout.Date.AddDays(1));
            Assert.Equal(new[] { 1, 4, 0 }, perDay.OrderBy(p => p.Key).Select(p => p.Value));

            var user = new LockoutUserDetail { samAccountName = "jev", lockoutTime = lockout, lockoutThreshold = 3 };
            // Expected records 4, 3, 2 are this user's failures on evdc1 before the lockout,
            // newest first and limited to the threshold of 3: record 5 is too late, 6 belongs to
            // another user, 1 is older than the three, and 7 is not among them.
            var failures = EventLogDBUtilities.GetDCEventLogWrappersAsListForLockedUser("events.local", "evdc1", user);
            Assert.Equal(new long[] { 4, 3, 2 }, failures.Select(f => f.RecordID));
            Assert.Equal(new[] { "jev", "0x18" }, failures[0].Message);
            // evdc2 had no events stored, so its list is empty rather than null.
            Assert.Empty(EventLogDBUtilities.GetDCEventLogWrappersAsListForLockedUser("events.local", "evdc2", user));

            // The lockout event is found with the user name in upper case when searching from the
            // lockout time; searching from one second earlier finds none.
            Assert.Equal(7, EventLogDBUtilities.GetLockoutEventLogWrapper("events.local", "evdc1", "JEV", lockout).RecordID);
            Assert.Null(EventLogDBUtilities.GetLockoutEventLogWrapper("events.local", "evdc1", "jev", lockout.AddSeconds(-1)));

            // Across evdc1 and the unstored "nodc", the five minutes up to the lockout give
            // records 2, 3 and 6; RecordID comes back as a string, and both sides are sorted
            // because row order is not checked.
            var table = EventLogDBUtilities.GetDCLogonFailureEventsAsEventLogWrappersList("events.local", new List<string> { "evdc1", "nodc" }, lockout.AddMinutes(-5), lockout);
            Assert.Equal(new[] { "3", "2", "6" }.OrderBy(r => r), table.Rows.Cast<DataRow>().Select(r => (string)r["RecordID"]).OrderBy(r => r));

            events[2].Reason = "clock skew";
            // Record 3 gets a new reason, and record 8, four minutes before the lockout, is new.
            EventLogDBUtilities.UpdateEventLogWithReason("events.local", "evdc1", new List<EventLogWrapper> { events[2], Event(4771, 8, "jev", lockout.AddMinutes(-4)) });
            failures = EventLogDBUtilities.GetDCEventLogWrappersAsListForLockedUser("events.local", "evdc1", user);
            // The newest three are still 4, 3, 2, so record 8 stays out and only record 3 shows
            // the changed reason.
            Assert.Equal(new[] { "wrong password", "clock skew", "wrong password" }, failures.Select(f => f.Reason));
            // Seven rows from the first store plus record 8 make eight, so the reason update added
            // the unknown record and changed the known one in place, and "nodc" contributed none.
            using (var wrapper = new DBWrapper())
                Assert.Equal(8, wrapper.DB.EventLogs.Count(e => e.Computer.DomainDB.Name == "events.local"));
        }

    }
}
