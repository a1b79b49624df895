/*
 * Checks sign-in, the master page's navigation, logout and the Home dashboard by sending requests
 * through SiteClient to the shared site. Tests first add lockouts and logon failures to the
 * fixture's database on chosen days. They then read the charts, grids and fields back from the
 * rendered HTML. Bars takes each chart's bar values from their tooltips, and Value reads an
 * input's value. The trial's row limit on the logon-failure grid is reached through
 * SitePagesATests.LogonFailuresOf.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>Sign-in, the master page and the dashboard, over HTTP against the started site and service.</summary>
    [Collection("Site")]
    public class SiteTests
    {
        private readonly SiteFixture site;

        public SiteTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void Login_page_lists_the_scopes_and_shows_the_trial_default_administrator()
        {
            // A fresh client that is not yet signed in, so login.aspx is served instead of a
            // redirect.
            var client = site.NewClient();
            var login = client.Get("login.aspx");

            Assert.Equal(HttpStatusCode.OK, login.Status);
            Assert.Contains(">" + SiteFixture.Domain + "</option>", login.Element("rcbDomainName"));
            // GetDefaultAdmin joins user and password with '|'. Index 0 is the user, index 1 the
            // password.
            string[] admin = Constants.GetDefaultAdmin().Split('|');
            Assert.Contains("Default admin user id is " + admin[0] + " and password is " + admin[1], login.Text);
            Assert.Contains("value=\"" + admin[0] + "\"", login.Element("tbUserName"));

            // Signed in on the trial (the user name in any case), LogonFailure enables only the
            // first row and shows the licence message.
            DateTime day = DateTime.Today.AddDays(-50);
            // Two failures on the same day an hour apart: trial1 at 12:00 and trial2 at 13:00.
            site.Db.AddLogonFailures(SiteFixture.Domain, "dc1.corp.local", "trial1", day.AddHours(12).ToUniversalTime());
            site.Db.AddLogonFailures(SiteFixture.Domain, "dc1.corp.local", "trial2", day.AddHours(13).ToUniversalTime());
            // The image button is posted through its click coordinates. The user name is
            // upper-cased, so the sign-in must accept it in any case.
            var home = client.Post(login, ("tbUserName", admin[0].ToUpperInvariant()), ("tbPassword", admin[1]), ("imgbtnLogin.x", "4"), ("imgbtnLogin.y", "4"));
            Assert.EndsWith("/Home.aspx", home.Url);
            var page = SitePagesATests.LogonFailuresOf(client, home, day);
            Assert.Contains("tool after month of trial usage", page.Element("ctl00_cphMainContent_rgLogonFailures_mtv_cmdTop_lblLicenseMessage"));
            // Row i0 is the later failure, trial2, and is the only one with a link. Row i1,
            // trial1, is rendered disabled.
            Assert.Matches("id=\"ctl00_cphMainContent_rgLogonFailures_mtv_i0\">\\s*<td><a [^>]* href=[^\\n]*<td>trial2</td>", page.Html);
            Assert.Matches("id=\"ctl00_cphMainContent_rgLogonFailures_mtv_i1\" class=\"aspNetDisabled\">\\s*[^\\n]*<td class=\"aspNetDisabled\">trial1</td>", page.Html);
        }

        [Fact]
        public void Default_administrator_signs_in_to_Home_and_logout_clears_the_session()
        {
            var client = site.SignedIn(out var home);
            Assert.Equal(HttpStatusCode.OK, home.Status);
            Assert.Contains("Audit history", home.Text);
            Assert.Matches("class=\"rtsLI rtsSelected\"[^>]*><a href=\"[^\"]*Home.aspx\"", home.Element("ctl00_rtsMainNav"));

            // A second GET of Home stays there, because the session is still signed in.
            var again = client.Get("Home.aspx", home.Url);
            Assert.EndsWith("/Home.aspx", again.Url);

            // The logout link's href is taken from the master page, with its leading slash
            // trimmed, and followed.
            var logout = client.Get(Regex.Match(home.Element("ctl00_hlLogout"), "href=\"([^\"]*)\"").Groups[1].Value.TrimStart('/'), home.Url);
            Assert.EndsWith("/login.aspx?Logout=true", logout.Url);
            // After logout, Home redirects to login.
            Assert.EndsWith("/login.aspx", client.Get("Home.aspx", home.Url).Url);
        }

        [Fact]
        public void Wrong_password_shows_the_error_and_stays_on_login()
        {
            var client = site.NewClient();
            var page = client.Post(client.Get("login.aspx"), ("tbPassword", "wrong"), ("imgbtnLogin.x", "4"), ("imgbtnLogin.y", "4"));

            Assert.EndsWith("/login.aspx", page.Url);
            Assert.Contains("Login error. Please check your username and password.<br/> You are not authenticated.", page.Element("lblError"));
            // The failed sign-in left no session, so Home still redirects to login.
            Assert.EndsWith("/login.aspx", client.Get("Home.aspx").Url);
        }

        [Fact]
        public void Home_shows_the_charts_and_the_audit_history_of_a_date_range_from_the_database()
        {
            // The time is noon local today, converted to UTC before it is stored.
            DateTime noon = DateTime.Today.AddHours(12).ToUniversalTime();
            site.Db.AddLockout(SiteFixture.Domain, "jdoe", "dc1.corp.local", noon);
            site.Db.AddLockout(SiteFixture.Domain, "asmith", "dc1.corp.local", noon.AddMinutes(5));
            site.Db.AddLockout(SiteFixture.Domain, "bking", "dc1.corp.local", noon.AddDays(-3), "Unlocked by the administrator");
            site.Db.AddLogonFailures(SiteFixture.Domain, "dc1.corp.local", "jdoe", noon, noon.AddMinutes(1), noon.AddMinutes(2));

            var client = site.SignedIn(out var home);
            // The hidden flag marks the first load, and the page carries the callback script.
            Assert.Equal("Yes", Value(home, "ctl00_cphMainContent_hidFirstLoad"));
            Assert.Contains("ReceiveServerDataCallback,context,", home.Html);

            // The first load's script asks for "Rebind": both charts and the history of today.
            var rebind = client.PostBack(home, "ctl00$cphMainContent$RadAjaxManager1", "Rebind");
            // One bar a picked day, from a week back to today, which the axis label names: today's
            // bar holds the two lockouts, the one three days back the unlocked one.
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 0, 0, 2 }, Bars(rebind, "ctl00_cphMainContent_rcAccountLocks"));
            // The eight bars run from seven days back to today, so a day d days back sits at index
            // 7 − d. The bking lockout three days back is index 4, and jdoe's three failures at
            // noon, a minute apart, all fall in index 7.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 3 }, Bars(rebind, "ctl00_cphMainContent_rcLogonFailures"));
            // The default history covers today only, so the lockout three days back is absent.
            string grid = rebind.Element("ctl00_cphMainContent_Lockout");
            Assert.Contains("jdoe", grid);
            Assert.Contains("asmith", grid);
            Assert.DoesNotContain("bking", grid);

            // The history's range starts three days back: the older lockout is in it.
            var range = client.Post(rebind, ("ctl00$cphMainContent$rtpActions$i1$rdpLogonStart", DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd")),
                ("ctl00$cphMainContent$rtpActions", "5"));
            Assert.Contains("bking", range.Element("ctl00_cphMainContent_Lockout"));

            // Choosing another audit type: the callback stores it, the combo's postback shows its grid.
            var callback = client.Post(range, ("__CALLBACKID", "__Page"), ("__CALLBACKPARAM", "Unlock"));
            // The callback only has to answer 200. Its effect shows through the combo postback
            // that follows.
            Assert.Equal(HttpStatusCode.OK, callback.Status);
            var unlocks = client.Post(range, ("ctl00$cphMainContent$rtpActions$i4$rcbAuditType", "1"),
                ("__EVENTTARGET", "ctl00$cphMainContent$rtpActions$i4$rcbAuditType"));
            // Value "1" of the audit-type combo shows the unlock grid. It holds only bking with
            // the unlock text.
            string unlockGrid = unlocks.Element("ctl00_cphMainContent_Unlock");
            Assert.Contains("bking", unlockGrid);
            Assert.Contains("Unlocked by the administrator", unlockGrid);
            Assert.DoesNotContain("jdoe", unlockGrid);
        }

        private static string Value(SitePage page, string id)
        {
            // Returns the first value attribute inside the element, or an empty string when it has
            // none.
            return Regex.Match(page.Element(id), "value=\"([^\"]*)\"").Groups[1].Value;
        }

        /// <summary>The chart's bar values in order; its axis label names the last bar's day, today.</summary>
        private static int[] Bars(SitePage page, string chartId)
        {
            string chart = page.Element(chartId);
            // The axis label must show today's short date in the test process's culture. This
            // fixes the last bar as today.
            Assert.Contains("<div class=\"rcAxisLabels\" style=\"font-size:smaller\">" + DateTime.Today.ToShortDateString() + "</div>", chart);
            // Each bar's tooltip ends with ": n". For example, title="...: 2" gives 2, and values
            // are returned in document order.
            return Regex.Matches(chart, "title=\"[^\"]*: (\\d+)\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }
    }
}
