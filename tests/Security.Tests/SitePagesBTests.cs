/*
 * Drives the scope, domain-controller, mail-server and licence admin pages through a client
 * already signed in as the default administrator. Each request posts form fields and reads
 * elements back from the returned HTML. The pages render their controls inside naming containers,
 * so every field's full form name and every element's full ID is looked up in the fetched page
 * with Name and Id before it is posted or read. The test class shares one SiteFixture, and with it
 * the started site and its database, with the other classes of the "Site" collection.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The admin pages for the scope, the domain controllers, the mail server and the licence, over
    /// HTTP against the started site and service, signed in as the trial's administrator. Calls
    /// that reach Active Directory end in the code's own error message here (there is none).
    /// </summary>
    [Collection("Site")]
    public class SitePagesBTests
    {
        /// <summary>
        /// The collection's shared fixture, passed in by xUnit. Database rows added through it are
        /// written to the same store the site and service read.
        /// </summary>
        private readonly SiteFixture site;

        public SitePagesBTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void Scope_page_shows_the_scope_and_save_ends_in_the_directory_error()
        {
            var client = site.SignedIn(out var home);
            var page = client.Get("ScopeInformation.aspx", home.Url);
            Assert.Contains("value=\"" + SiteFixture.Domain + "\"", page.Element(Id(page, "tbDomainName")));
            Assert.Contains("value=\"dc1.corp.local\"", page.Element(Id(page, "tbDCName")));
            Assert.Contains("value=\"svc\"", page.Element(Id(page, "tbUserName")));

            // A post carrying only the Save button and no password is answered with the page's
            // prompt for one.
            var empty = client.Post(page, (Name(page, "btnSave"), "Save"));
            Assert.Contains("Enter the password.", empty.Element(Id(empty, "lblResult")));

            // ScopeAuthentication binds to the directory: its failure is the result, nothing is saved.
            var saved = client.Post(page, (Name(page, "tbPassword"), "Scope-Pwd1"), (Name(page, "btnSave"), "Save"));
            // The result label must name the LDAP failure and must not carry the saved message. A
            // save that reached the directory would fail this test.
            string result = saved.Element(Id(saved, "lblResult"));
            Assert.Contains("ldap", result);
            Assert.DoesNotContain("The scope was saved.", result);

            // The AJAX request of the permissions dialog's close reads the signed-in user.
            var updating = client.PostBack(page, Id(page, "RadAjaxManager1").Replace('_', '$'), "UpdateScope");
            // The event target is the manager's client ID with underscores turned into dollars.
            // For example, a_b_RadAjaxManager1 becomes a$b$RadAjaxManager1. This rebuilds its
            // UniqueID only while no ID in the chain holds an underscore of its own.
            Assert.Contains("The scope is being updated.", updating.Element(Id(updating, "lblResult")));

            // The dialog opened without a failed permission test shows an empty test list.
            var dialog = client.Get("ConfigurePermission.aspx", page.Url);
            // ConfigurePermission.aspx is fetched with the scope page as the second argument, and
            // must answer 200 with its heading.
            Assert.Equal(HttpStatusCode.OK, dialog.Status);
            Assert.Contains("Results of the permission tests:", dialog.Text);
        }

        [Fact]
        public void DC_page_lists_moves_tests_cancels_and_saves()
        {
            // Registers the scope's two DCs as the service records them (no failures come with them).
            site.Db.AddLogonFailures(SiteFixture.Domain, "dc1.corp.local", "nobody");
            // The two DCs are added in this order, and the page is expected to list them in the
            // same order.
            site.Db.AddLogonFailures(SiteFixture.Domain, "dc2.corp.local", "nobody");
            var client = site.SignedIn(out var home);
            var page = client.Get("dcsettings.aspx", home.Url);
            Assert.Equal(new[] { "dc1.corp.local", "dc2.corp.local" }, Options(page, "rlbAvailableDCs"));
            Assert.Empty(Options(page, "rlbDCsNotToUse"));

            // Index 0 of rlbAvailableDCs is dc1, so the test message must name dc1.
            var tested = client.Post(page, (Name(page, "rlbAvailableDCs"), "0"), (Name(page, "btnTest"), "Test"));
            Assert.Matches("Could not connect to the domain controller dc1.corp.local: [\\s\\S]*could not be reached. This Domain Controller will not be used",
                tested.Element(Id(tested, "lblResult")));

            // This posts from the original page, not from the tested one. Selecting index 1 (dc2)
            // and pressing >> leaves dc1 on the left and dc2 on the right.
            var moved = client.Post(page, (Name(page, "rlbAvailableDCs"), "1"), (Name(page, "btnRight"), ">>"));
            Assert.Equal(new[] { "dc1.corp.local" }, Options(moved, "rlbAvailableDCs"));
            Assert.Equal(new[] { "dc2.corp.local" }, Options(moved, "rlbDCsNotToUse"));

            // The field names are still taken from the first page, since a postback keeps them.
            // Cancel restores the two lists as they were stored, undoing the move.
            var cancelled = client.Post(moved, (Name(page, "btnCancel"), "Cancel"));
            Assert.Equal(new[] { "dc1.corp.local", "dc2.corp.local" }, Options(cancelled, "rlbAvailableDCs"));
            Assert.Empty(Options(cancelled, "rlbDCsNotToUse"));

            // The move is made again from the cancelled page, so Save starts from dc1 left and dc2
            // right.
            moved = client.Post(cancelled, (Name(page, "rlbAvailableDCs"), "1"), (Name(page, "btnRight"), ">>"));
            // The list is stored; unregistering the DC's change notification then needs the
            // directory, so the service answers false with no message and no success is shown.
            var saved = client.Post(moved, (Name(page, "btnSave"), "Save"));
            Assert.DoesNotContain("Settings saved successfully.", saved.Element(Id(saved, "lblResult")));
            // A fresh GET shows the stored lists. The move was kept even though Save showed no
            // success.
            var reloaded = client.Get("dcsettings.aspx", home.Url);
            Assert.Equal(new[] { "dc1.corp.local" }, Options(reloaded, "rlbAvailableDCs"));
            Assert.Equal(new[] { "dc2.corp.local" }, Options(reloaded, "rlbDCsNotToUse"));
        }

        [Fact]
        public void Mail_server_page_tests_against_an_SMTP_listener_saves_and_loads_under_the_default_master()
        {
            var client = site.SignedIn(out var home);
            // With Default=1, the page is served without the admin navigation strip. The later GET
            // without that parameter shows the strip.
            var page = client.Get("mailserversettings.aspx?Default=1", home.Url);
            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.DoesNotContain("rtsAdminNav", page.Html);

            // SmtpSink listens on a local port and records each mail it receives, so the test send
            // can be checked.
            using (var smtp = new SmtpSink())
            {
                // These five field values are reused by every post below. Only the appended button
                // decides which action runs.
                var fields = new[] { (Name(page, "tbMailServer"), "127.0.0.1"), (Name(page, "tbPortAddress"), smtp.Port.ToString()),
                    (Name(page, "tbTimeOut"), "30"), (Name(page, "tbUserName"), "alerts@corp.local"), (Name(page, "tbPassword"), "Mail-Pwd1") };
                // An empty timeout is refused with a message, not a crash of the page.
                var noTimeout = client.Post(page, fields.Select(f => f.Item1 == Name(page, "tbTimeOut") ? (f.Item1, "") : f)
                    .Concat(new[] { (Name(page, "btnTestSettings"), "Test Mail") }).ToArray());
                Assert.Contains("Timeout must be a number", noTimeout.Element(Id(noTimeout, "lblResult")));
                // With all fields set, the test mail reaches the sink. Exactly one mail must
                // arrive, addressed to the user name.
                var tested = client.Post(page, fields.Concat(new[] { (Name(page, "btnTestSettings"), "Test Mail") }).ToArray());
                Assert.Contains("Mail server settings tested successfully.", tested.Element(Id(tested, "lblResult")));
                Assert.Contains("alerts@corp.local", Assert.Single(smtp.Mails).To);

                // Saved twice: one stored configuration, its password encrypted.
                client.Post(page, fields.Concat(new[] { (Name(page, "btnSaveSettings"), "Save") }).ToArray());
                var saved = client.Post(page, fields.Concat(new[] { (Name(page, "btnSaveSettings"), "Save") }).ToArray());
                Assert.Contains("The mail server settings were saved.", saved.Element(Id(saved, "lblResult")));
                // ViewReport reads the stored password column back from ConfigMailServer.
                var report = client.Post(client.Get("ViewReport.aspx"), ("tbQuery", "SELECT passWord FROM ConfigMailServer"), ("btnGenerateReport", "Generate Report"));
                // Exactly one cell means one row of one column. The second save replaced the first
                // configuration instead of adding another row.
                Assert.Single(Regex.Matches(report.Element("rgViewReport"), "<td>([^<]+)</td>"));
                Assert.DoesNotContain("Mail-Pwd1", report.Element("rgViewReport"));

                // The sink is closed before the next test send, so nothing listens on its port and
                // the send must fail with the page's message.
                smtp.Dispose();
                var failed = client.Post(page, fields.Concat(new[] { (Name(page, "btnTestSettings"), "Test Mail") }).ToArray());
                Assert.Contains("The test mail could not be sent. Cannot send the test mail", failed.Element(Id(failed, "lblResult")));
            }

            // After the sink is gone, the plain page loads the saved user name and timeout.
            var loaded = client.Get("mailserversettings.aspx", home.Url);
            Assert.Contains("rtsAdminNav", loaded.Html);
            Assert.Contains("value=\"alerts@corp.local\"", loaded.Element(Id(loaded, "tbUserName")));
            Assert.Contains("value=\"30\"", loaded.Element(Id(loaded, "tbTimeOut")));
        }

        [Fact]
        public void Licence_page_shows_the_trial_refuses_an_invalid_licence_and_its_dialogs_open()
        {
            var client = site.SignedIn(out var home);
            var page = client.Get("licensesettings.aspx", home.Url);
            Assert.Contains("No licence is registered: the trial is running.", page.Text);
            Assert.DoesNotContain("Administrators", page.Text);

            // The key is well-formed XML, but the page refuses it as a licence, and the trial
            // message is still shown afterwards.
            var refused = client.Post(page, (Name(page, "tbLicenseKey"), "<License><ProductLicense Key=\"ABCD-1234\" /></License>"),
                (Name(page, "btnRegisterLicense"), "Register"));
            // The label ID is looked up on the original page. It is the same on the refused one.
            Assert.Contains("Provided license information is not valid", refused.Element(Id(page, "lblDisableLicenseInfo")));
            Assert.Contains("No licence is registered", client.Get("licensesettings.aspx", home.Url).Text);

            // The directory browser starts from the directory's root, which none answers here: the
            // request ends in the error page.
            var browse = client.Get("browseADobjects.aspx?Mode=add", page.Url);
            Assert.Equal(HttpStatusCode.InternalServerError, browse.Status);
            Assert.Contains("The method or operation is not implemented.", browse.Text);

            var search = client.Get("searchedResult.aspx", page.Url);
            // No search term is passed, so nothing sits between "for" and the full stop.
            Assert.Contains("No results were returned for .", search.Text);

            // Both query-string values come back as the values of the form fields.
            var mail = client.Get("addmailaddresses.aspx?MailAddress=ops@corp.local&Mode=edit", page.Url);
            Assert.Contains("value=\"ops@corp.local\"", mail.Element("tbMail"));
            Assert.Contains("value=\"edit\"", mail.Element("hidMode"));
        }

        /// <summary>The form name of the control whose ID is this (inside the masters' naming containers).</summary>
        private static string Name(SitePage page, string id)
        {
            // This matches the first name attribute ending in "$" plus the ID. For example,
            // tbPassword finds ctl00$cphMainContent$tbPassword. A control whose name has no
            // container prefix is not found. The ID is inserted into the pattern unescaped.
            var m = Regex.Match(page.Html, "name=\"([^\"]*\\$" + id + ")\"");
            // A missing field fails the test with its ID and the page URL, instead of posting an
            // empty name.
            Assert.True(m.Success, "no field " + id + " in " + page.Url);
            return m.Groups[1].Value;
        }

        private static string Id(SitePage page, string id)
        {
            // This works like Name, but for the first id attribute ending in "_" plus the ID.
            var m = Regex.Match(page.Html, "id=\"([^\"]*_" + id + ")\"");
            Assert.True(m.Success, "no element " + id + " in " + page.Url);
            return m.Groups[1].Value;
        }

        private static string[] Options(SitePage page, string listId)
        {
            // This returns the list element's option texts in document order, HTML-decoded. A list
            // with no options gives an empty array.
            return Regex.Matches(page.Element(Id(page, listId)), "<option[^>]*>([^<]*)</option>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
        }
    }
}
