/*
 * Checks the GalneTro rules that need no outside host, one xUnit fact each: reading fields by
 * position from event 4625 and 4771 messages, writing ScopeDetails to XML and reading it back,
 * parsing licence settings, resolving user names and OS names, and converting CIM_DATETIME text.
 * The event log tests build their messages with Record, which puts "-" in every slot and sets only
 * the fields a test names. The culture test changes the thread's culture and puts it back in a
 * finally block, so later tests on the thread see the first culture.
 */
using System;
using System.Linq;
using ElreVan.ElreVanSystem.Security;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>The rules of GalneTro that need no outside host.</summary>
    public class GalneTroRulesTests
    {
        /// <summary>
        /// Builds a message array of the given length. A later field with the same index overwrites
        /// an earlier one, and an index outside the length throws IndexOutOfRangeException.
        /// </summary>
        private static string[] Record(int length, params (int index, string value)[] fields)
        {
            var message = Enumerable.Repeat("-", length).ToArray();
            foreach (var field in fields)
                message[field.index] = field.value;
            return message;
        }

        [Fact]
        public void EventLogHelper_reads_a_4625_client_failure()
        {
            // The 4625 layout used here has 19 slots: user at 5, status at 7, sub-status at 9,
            // logon type at 10 and source address at 13. The user value is padded with spaces and
            // expected back trimmed.
            var message = Record(19, (5, " jdoe "), (13, "10.0.0.7"), (10, "3"), (7, "0xC000006A"), (9, "0x0"), (18, @"C:\Windows\explorer.exe"));

            Assert.Equal("jdoe", EventLogHelper.GetUserName(message, 4625));
            Assert.Equal("10.0.0.7", EventLogHelper.GetSourceIP(message, "dc1", 4625));
            Assert.Equal(3, EventLogHelper.GetLogonTypeFromSourceEventLogWrapper(message, 4625));
            Assert.Equal(LogonFailureReason.UserNameCorrectPasswordWrong, EventLogHelper.GetLogonFailureReason(message, 4625));
        }

        [Fact]
        public void EventLogHelper_takes_the_sub_status_when_the_status_is_unknown()
        {
            // The status alone is not expected to decide the reason here, so the lower-case
            // sub-status gives UserNameNotExist. Case in the hex text does not block the match.
            var message = Record(19, (7, "0xC000006D"), (9, "0xc0000064"));
            Assert.Equal(LogonFailureReason.UserNameNotExist, EventLogHelper.GetLogonFailureReason(message, 4625));
            // When neither the status nor the sub-status is one the helper knows, the result is
            // NotFound.
            Assert.Equal(LogonFailureReason.NotFound, EventLogHelper.GetLogonFailureReason(Record(19, (7, "0x1"), (9, "0x2")), 4625));
        }

        [Fact]
        public void EventLogHelper_reads_a_4771_pre_authentication_failure()
        {
            // The 4771 layout differs: user at 0, failure code at 4, and the address at 6 as an
            // IPv4-mapped IPv6 string. Only the user and the code are asserted.
            var message = Record(10, (0, "jdoe"), (6, "::ffff:10.0.0.8"), (4, "0x18"));
            Assert.Equal("jdoe", EventLogHelper.GetUserName(message, 4771));
            Assert.Equal("0x18", EventLogHelper.GetDCPreAuthFailureReasonCode(message, 4771));
            // Only a non-empty description is required; its wording is not pinned.
            Assert.False(string.IsNullOrEmpty(EventLogHelper.GetReasonFromKerberoPreAuthFailureCode("0x18")));
        }

        [Fact]
        public void ScopeDetails_round_trips_through_xml_with_the_password_encrypted()
        {
            var scope = new ScopeDetails
            {
                DomainName = "corp.local",
                DomainDN = "DC=corp,DC=local",
                DomainController = "dc1.corp.local",
                UserName = "admin",
                Password = SecureStringUtil.GetSecureStringFromPasswordString("S3cret!"),
                IsDomainAdmin = true,
            };

            var xml = ScopeDetails.GetScopeDetailAsXElement(scope).ToString();
            // The serialised XML must not hold the plaintext password.
            Assert.DoesNotContain("S3cret!", xml);

            var read = ScopeDetails.GetScopeDetails(xml);
            Assert.Equal("corp.local", read.DomainName);
            Assert.Equal("DC=corp,DC=local", read.DomainDN);
            Assert.Equal("dc1.corp.local", read.DomainController);
            Assert.Equal("admin", read.UserName);
            Assert.True(read.IsDomainAdmin);
            // The password is recovered on reading, so the stored form can be turned back into the
            // plaintext.
            Assert.Equal("S3cret!", SecureStringUtil.GetPasswordStringFromSecureString(read.Password));
        }

        [Fact]
        public void ScopeDetails_without_user_or_password_reads_back_as_null()
        {
            var scope = new ScopeDetails { DomainName = "corp.local", DomainDN = "DC=corp,DC=local", DomainController = "dc1" };
            // A scope without user name or password round-trips with both as null, not as empty
            // strings.
            var read = ScopeDetails.GetScopeDetails(ScopeDetails.GetScopeDetailAsXElement(scope));
            Assert.Null(read.UserName);
            Assert.Null(read.Password);
        }

        [Fact]
        public void LicenseSettings_parses_product_admin_count_and_admins()
        {
            // One Product licence, one AdminCount licence and two admins. Dates are written
            // month/day/year, and Scopes "Unlimited" is expected to set IsUnlimitedScopeCount.
            var xml = @"<Settings>
  <Licence type='Product'><DomainName>corp.local</DomainName><FullyQualifiedcomputerName>host.corp.local</FullyQualifiedcomputerName>
    <ValidFrom>01/01/2026 00:00:00</ValidFrom><ValidUntil>12/31/2027 00:00:00</ValidUntil><Scopes>Unlimited</Scopes><LicenseKey>K1</LicenseKey></Licence>
  <Licence type='AdminCount'><DomainName>corp.local</DomainName><FullyQualifiedcomputerName>host.corp.local</FullyQualifiedcomputerName>
    <AdminLicenseDate>01/01/2026 00:00:00</AdminLicenseDate><Count>5</Count><LicenseKey>K2</LicenseKey></Licence>
  <Admins><Admin UserGuid='g1' IsRootAdmin='true'/><Admin UserGuid='g2' IsRootAdmin='false'/></Admins>
</Settings>";
            var settings = LicenseSettings.GetClassFromXmlString(xml);

            Assert.Equal("corp.local", settings.DomainName);
            var product = Assert.Single(settings.lstProductLicense);
            Assert.True(product.IsUnlimitedScopeCount);
            // ValidUntil 12/31/2027 00:00:00 becomes 31 December 2027 at midnight.
            Assert.Equal(new DateTime(2027, 12, 31), product.ToDate);
            Assert.Equal(5, Assert.Single(settings.lstAdminCountLicense).NoOfAdminCount);
            Assert.True(settings.dictAddedAdmins["g1"]);
            Assert.False(settings.dictAddedAdmins["g2"]);
            // Empty input gives null rather than an exception.
            Assert.Null(LicenseSettings.GetClassFromXmlString(""));
            // A Product licence element with no children is skipped, which leaves the list empty.
            Assert.Empty(LicenseSettings.GetClassFromXmlString("<Settings><Licence type='Product'/></Settings>").lstProductLicense);
        }

        [Fact]
        public void IPUtilities_resolves_user_names_and_operating_systems()
        {
            // A DOMAIN\ prefix and an @domain suffix are both stripped, and a bare name passes
            // through unchanged.
            Assert.Equal("jdoe", IPUtilities.GetResolvedUserName(@"CORP\jdoe"));
            Assert.Equal("jdoe", IPUtilities.GetResolvedUserName("jdoe@corp.local"));
            Assert.Equal("jdoe", IPUtilities.GetResolvedUserName("jdoe"));
            // An R2 edition still maps to Server2008. A name matching no known Windows release
            // gives NotFound.
            Assert.Equal(OSType.Server2008, IPUtilities.GetOS("Windows Server 2008 R2 Enterprise"));
            Assert.Equal(OSType.Server2003, IPUtilities.GetOS("Windows Server 2003"));
            Assert.Equal(OSType.Windows7, IPUtilities.GetOS("Windows 7 Professional"));
            Assert.Equal(OSType.NotFound, IPUtilities.GetOS("Ubuntu"));
            // Without a domain, a dotted host name is kept whole.
            Assert.Equal("pc1.corp.local", IPUtilities.GetMachineNameFromIPAddress("pc1.corp.local", ""));
        }

        [Fact]
        public void CIM_DATETIME_converts_both_ways_with_its_offset()
        {
            var utc = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            string cim = CIM_DATETIMEUtilities.GetCIM_DATETIMEFromDateTime(utc);
            // The form is yyyyMMddHHmmss, six fractional digits, then a signed offset in minutes;
            // a UTC time gives +000.
            Assert.Equal("20260304050607.000000+000", cim);
            Assert.Equal(utc, CIM_DATETIMEUtilities.GetDateTimeFromCIM_DATETIME(cim).ToUniversalTime());
            // A -300 minute offset is applied when parsing: 00:06:07 plus 5 hours is 05:06:07 UTC.
            Assert.Equal(utc, CIM_DATETIMEUtilities.GetDateTimeFromCIM_DATETIME("20260304000607.000000-300").ToUniversalTime());

            // A culture whose calendar is not the Gregorian one leaves the digits Gregorian.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar by default, where 2026 is written 2569. The
            // assertions below require the Gregorian digits anyway.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try
            {
                Assert.Equal(cim, CIM_DATETIMEUtilities.GetCIM_DATETIMEFromDateTime(utc));
                Assert.Equal(utc, CIM_DATETIMEUtilities.GetDateTimeFromCIM_DATETIME(cim).ToUniversalTime());
            }
            finally
            {
                // Restores the saved culture even when an assertion above fails.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
