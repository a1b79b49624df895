/*
 * Starts the real site and notifier service as separate processes and drives them over HTTP.
 * SiteCollection lets every test in the "Site" collection share one SiteFixture. The fixture waits
 * for port 8090 to be free and rebuilds the service database through a ServiceDb proxy in a second
 * AppDomain. It then runs start-site.sh on a free port pair and polls the login page until it
 * answers. Tests seed data through Db and browse with SiteClient, which keeps cookies, follows
 * redirects itself and posts WebForms forms scraped from SitePage HTML. Dispose stops the script,
 * unloads the domain and deletes the database and run folder, in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using GalneTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>Tests over HTTP against the started site share one site and service: [Collection("Site")].</summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// A fresh service database beside the service's GalneTro.dll (as setup creates it) holding one
    /// scope, then the notifier service and the site started with 003_LanreVik/start-site.sh on a
    /// free port; all stopped again on dispose. Db writes into the service's database.
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        public const string Domain = "corp.local";
        /// <summary>
        /// root is the checkout folder, runDir is the script's per-port working folder, and sdf is
        /// the service database file.
        /// </summary>
        private readonly string root, runDir, sdf;
        private readonly int port;
        /// <summary>
        /// Hosts ServiceDb; Dispose unloads it before deleting the database file.
        /// </summary>
        private readonly AppDomain dbDomain;

        public SiteFixture()
        {
            root = Root();
            string serviceBin = Path.Combine(root, "004_AccountLockoutNotifier", "bin", "Debug");
            // The script starts its own notifier service on 8090, so the fixture waits up to 60 s
            // for any earlier listener, such as an in-process service, to release it.
            if (!WaitFor(() => !PortInUse(8090), 60))
                throw new InvalidOperationException("Port 8090 is in use by another process; the site tests start their own notifier service there.");

            // The database lives in the service's bin folder; deleting it first gives every run an
            // empty one.
            sdf = Path.Combine(serviceBin, "ElreVanALAD.sdf");
            File.Delete(sdf);
            // With the service's folder as base and its .config as configuration, code run in this
            // domain reads the service's settings.
            dbDomain = AppDomain.CreateDomain("service-db", null, new AppDomainSetup
            {
                ApplicationBase = serviceBin,
                ConfigurationFile = Path.Combine(serviceBin, "AccountLockoutNotifier.exe.config"),
            });
            // Loads the test assembly into the new domain by its local path. Because ServiceDb is
            // a MarshalByRefObject, the result is a proxy whose calls run in that domain.
            Db = (ServiceDb)dbDomain.CreateInstanceFromAndUnwrap(new Uri(typeof(ServiceDb).Assembly.CodeBase).LocalPath, typeof(ServiceDb).FullName);
            Db.Create(sdf);
            Db.AddScope(Domain, "DC=corp,DC=local", "dc1.corp.local", "svc", "Scope-Pwd1");

            // The site uses port p and the FastCGI server p + 1.
            port = FreePortPair();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            // Named after the port, so each run gets its own folder.
            runDir = Path.Combine(Path.GetTempPath(), "site-tests-" + port);
            // With a null argument only the quoted script path is passed, which starts the site.
            Script(null);
            // Connection failures while the site starts are swallowed by WaitFor and count as not
            // ready. On timeout, the script is run with stop so no processes are left before
            // throwing.
            if (!WaitFor(() => new SiteClient(BaseUrl).Get("login.aspx").Status == HttpStatusCode.OK, 120))
            {
                Script("stop");
                throw new InvalidOperationException("The login page did not answer at " + BaseUrl + "; its logs are in " + runDir);
            }
        }

        /// <summary>The checkout: the folder of Security.sln above the tests' build output.</summary>
        public static string Root()
        {
            // Walks up from the test assembly's folder. If no parent holds Security.sln, dir ends
            // as null and Path.Combine throws.
            string dir = Path.GetDirectoryName(new Uri(typeof(SiteFixture).Assembly.CodeBase).LocalPath);
            while (!File.Exists(Path.Combine(dir, "Security.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public string BaseUrl { get; }

        public ServiceDb Db { get; }

        public SiteClient NewClient() { return new SiteClient(BaseUrl); }

        /// <summary>A new client signed in as the trial's default administrator, on Home.aspx.</summary>
        public SiteClient SignedIn(out SitePage home)
        {
            var client = NewClient();
            // Posting image button coordinates is how a browser reports an image click, and
            // WebForms raises the login click from them.
            home = client.Post(client.Get("login.aspx"), ("tbPassword", "admin"), ("imgbtnLogin.x", "4"), ("imgbtnLogin.y", "4"));
            // Url is the last URL requested after redirects, so a successful login ends on
            // Home.aspx.
            Assert.EndsWith("/Home.aspx", home.Url);
            return client;
        }

        public void Dispose()
        {
            // Stops the site and service first; the 30 s wait for 8090 ignores its result, and a
            // failed run-folder delete is ignored.
            Script("stop");
            WaitFor(() => !PortInUse(8090), 30);
            AppDomain.Unload(dbDomain);
            File.Delete(sdf);
            try { Directory.Delete(runDir, true); } catch (IOException) { }
        }

        private void Script(string argument)
        {
            // The script path is quoted so a checkout path with spaces stays one argument.
            var start = new ProcessStartInfo("bash", "\"" + Path.Combine(root, "003_LanreVik", "start-site.sh") + "\" " + argument)
            {
                UseShellExecute = false,
            };
            start.EnvironmentVariables["SITE_PORT"] = port.ToString();
            start.EnvironmentVariables["SITE_RUN_DIR"] = runDir;
            using (var process = Process.Start(start))
                process.WaitForExit(300000);
        }

        /// <summary>
        /// A port counts as in use only if a loopback connect succeeds; a refused connect raises
        /// SocketException and means free.
        /// </summary>
        private static bool PortInUse(int port)
        {
            try
            {
                using (var tcp = new TcpClient())
                {
                    tcp.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>A port p with p + 1 free too (the FastCGI server's).</summary>
        private static int FreePortPair()
        {
            // Binding to port 0 lets the OS choose a free port, which is released again and then
            // checked together with p + 1. For example, 40123 is returned if 40124 refuses
            // connections; after 20 tries the method gives up.
            for (int i = 0; i < 20; i++)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // p < 65535 keeps p + 1 a valid port number.
                if (port < 65535 && !PortInUse(port + 1))
                    return port;
            }
            throw new InvalidOperationException("No free port pair on 127.0.0.1");
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            // The condition is always tried at least once. A condition that throws counts as
            // false, and polling every 500 ms makes 60 s about 120 tries.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                try { if (condition()) return true; } catch (Exception) { }
                if (DateTime.UtcNow > end) return false;
                Thread.Sleep(500);
            }
        }
    }

    /// <summary>Runs in an AppDomain based in the service's folder, so GalneTro's own DB utilities write the service's database.</summary>
    public class ServiceDb : MarshalByRefObject
    {
        public void Create(string path)
        {
            new QuaberioDBDataContext(path).CreateDatabase();
        }

        public void AddScope(string domain, string domainDN, string dc, string user, string password)
        {
            ScopeConfiguration.AddNewScopeToDB(new ScopeDetails
            {
                DomainName = domain,
                DomainDN = domainDN,
                DomainController = dc,
                UserName = user,
                Password = ElreVan.ElreVanSystem.Security.SecureStringUtil.GetSecureStringFromPasswordString(password),
            });
        }

        /// <summary>A lockout recorded by the service (UTC time); unlockType set also records its unlock.</summary>
        public void AddLockout(string domain, string user, string dc, DateTime lockoutUtc, string unlockType = null)
        {
            var detail = new LockoutUserDetail
            {
                domainName = domain, samAccountName = user, displayName = user.ToUpperInvariant(), dcName = dc, siteName = "Default-First-Site-Name",
                lockoutTime = lockoutUtc, lockoutDuration = 30, lockoutThreshold = 5,
            };
            bool stored;
            // The stored flag is not checked.
            AccountLockoutDBUtilities.UpdateLockedAccountDetail(detail, AccountStatus.AccountLocked, out stored);
            if (unlockType != null)
                AccountLockoutDBUtilities.ChangeAccountLockoutStatusToUnlocked(domain, dc, user, unlockType);
        }

        /// <summary>Kerberos pre-authentication failures (event 4771) read from a domain controller's log.</summary>
        public void AddLogonFailures(string domain, string dc, string user, params DateTime[] timesUtc)
        {
            // The DC is registered as a domain controller of the domain before its events are
            // stored.
            HostUtilities.UpdateComputerDetailsInDB(new HostDetail { hostName = dc, domainName = domain, isDomainController = true }, domain);
            // Each time becomes one event with record id 1000 + index, so three times give 1000,
            // 1001 and 1002.
            EventLogDBUtilities.UpdateEventLog(domain, dc, timesUtc.Select((time, i) => new EventLogWrapper
            {
                EventID = 4771, RecordID = 1000 + i, DCName = dc, Message = new[] { user }, UserName = user,
                SourceHostName = "ws01.corp.local", TimeGenerated = time, TimeWritten = time, PreauthFailureCode = "0x18",
            }).ToList());
        }

        /// <summary>An error the service recorded in its error log.</summary>
        public void LogError(string function, string message)
        {
            // Throwing before catching gives the logged exception a stack trace, as a real failure
            // would have.
            try { throw new InvalidOperationException(message); }
            catch (Exception ex) { ErrorLog.UpdateErrorDetails(function, ex); }
        }

        /// <summary>
        /// A null lease makes the proxy live until the domain is unloaded, however long tests pause
        /// between calls.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }
    }

    public sealed class SitePage
    {
        public string Url;
        public HttpStatusCode Status;
        public string Html;

        /// <summary>The HTML of the element with this id (through its matching end tag).</summary>
        public string Element(string id)
        {
            // Finds the first start tag with this id in double quotes after white space and
            // captures its tag name.
            var start = Regex.Match(Html, "<(\\w+)[^>]*\\sid=\"" + Regex.Escape(id) + "\"");
            Assert.True(start.Success, "no element " + id + " in " + Url);
            string tag = start.Groups[1].Value;
            int depth = 0;
            // Counts nested tags of the same name from the start tag. For a div inside a div,
            // depth goes 1, 2, 1, 0 and the outer end tag closes the result. An element with no
            // end tag, such as input, never reaches 0, and the rest of the page is returned.
            foreach (Match m in new Regex("<(/?)" + tag + "\\b[^>]*>").Matches(Html, start.Index))
            {
                depth += m.Groups[1].Value == "/" ? -1 : 1;
                if (depth == 0)
                    return Html.Substring(start.Index, m.Index + m.Length - start.Index);
            }
            return Html.Substring(start.Index);
        }

        /// <summary>The page's text without tags, scripts and repeated white space.</summary>
        public string Text
        {
            // Scripts and tags go first, with Singleline so multi-line scripts match, and each is
            // replaced by a space so adjacent words stay apart. White space is then collapsed, and
            // entities are decoded last so decoded angle brackets survive.
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<script.*?</script>|<[^>]+>", " ", RegexOptions.Singleline), "\\s+", " ")); }
        }
    }

    /// <summary>A browser-like client: cookies, the Referer of the page it comes from, redirects followed, WebForms postbacks.</summary>
    public sealed class SiteClient
    {
        private readonly HttpClient http;
        private readonly Uri baseUri;

        public SiteClient(string baseUrl)
        {
            baseUri = new Uri(baseUrl);
            // Redirects are turned off so Send can follow them itself with its own Referer and
            // method; the cookie container keeps the session cookies across requests.
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { Timeout = TimeSpan.FromMinutes(3) };
        }

        public SitePage Get(string path, string referer = null)
        {
            // Without a referer, the login page URL is sent as the Referer.
            return Send(HttpMethod.Get, new Uri(baseUri, path), null, referer ?? new Uri(baseUri, "login.aspx").ToString());
        }

        /// <summary>Posts the page's form back with its fields (hidden, text, selects, …) and these values; a button is one more field.</summary>
        public SitePage Post(SitePage page, params (string name, string value)[] values)
        {
            // Given values override scraped ones, and a name the page lacks adds a field.
            var form = Fields(page.Html);
            foreach (var v in values)
                form[v.name] = v.value;
            // The action comes from the first form and is HTML-decoded because &amp; appears in
            // markup. With no form, the empty action resolves to the page URL itself.
            var action = Regex.Match(page.Html, "<form[^>]*action=\"([^\"]*)\"");
            var target = new Uri(new Uri(page.Url), WebUtility.HtmlDecode(action.Groups[1].Value));
            return Send(HttpMethod.Post, target, new FormUrlEncodedContent(form), page.Url);
        }

        /// <summary>Raises a postback event as __doPostBack(target, argument) would.</summary>
        public SitePage PostBack(SitePage page, string eventTarget, string eventArgument = "")
        {
            return Post(page, ("__EVENTTARGET", eventTarget), ("__EVENTARGUMENT", eventArgument));
        }

        private SitePage Send(HttpMethod method, Uri uri, HttpContent content, string referer)
        {
            // A non-3xx response is returned at once. Redirects are followed for hops 0 to 5, and
            // the seventh response is returned even if it is a redirect.
            for (int hops = 0; ; hops++)
            {
                var request = new HttpRequestMessage(method, uri) { Content = content };
                // Every hop sends the same Referer, the page the request came from.
                request.Headers.Referrer = new Uri(referer);
                var response = http.SendAsync(request).GetAwaiter().GetResult();
                string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                // Integer division picks the class of the status, for example 302 / 100 = 3 and
                // 200 / 100 = 2.
                if ((int)response.StatusCode / 100 != 3 || hops > 5)
                    return new SitePage { Url = uri.ToString(), Status = response.StatusCode, Html = body };
                // Location may be relative, so it is resolved against the URL just requested.
                uri = new Uri(uri, response.Headers.Location);
                // After a redirect the next request is a GET with no body, as browsers do after a
                // post.
                method = HttpMethod.Get;
                content = null;
            }
        }

        private static Dictionary<string, string> Fields(string html)
        {
            var form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input\\b[^>]*>"))
            {
                var a = Attributes(input.Value);
                string type = a.ContainsKey("type") ? a["type"].ToLowerInvariant() : "text";
                // Unnamed inputs and unchecked checkboxes or radios are skipped, as are buttons,
                // since a clicked button is passed in the values.
                if (!a.ContainsKey("name") || type == "submit" || type == "image" || type == "button"
                    || ((type == "checkbox" || type == "radio") && !a.ContainsKey("checked")))
                    continue;
                // A checked box with no value posts "on". A later input with the same name
                // overwrites an earlier one.
                form[a["name"]] = a.ContainsKey("value") ? a["value"] : (type == "checkbox" || type == "radio" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                var a = Attributes(select.Groups[1].Value);
                var options = Regex.Matches(select.Groups[2].Value, "<option\\b[^>]*>").Cast<Match>().Select(o => Attributes(o.Value)).ToList();
                // Takes the selected option, else the first; a select with no options adds no
                // field.
                var chosen = options.FirstOrDefault(o => o.ContainsKey("selected")) ?? options.FirstOrDefault();
                if (a.ContainsKey("name") && chosen != null)
                    form[a["name"]] = chosen.ContainsKey("value") ? chosen["value"] : "";
            }
            foreach (Match area in Regex.Matches(html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
            {
                var a = Attributes(area.Groups[1].Value);
                if (a.ContainsKey("name"))
                    form[a["name"]] = WebUtility.HtmlDecode(area.Groups[2].Value);
            }
            return form;
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            var a = new Dictionary<string, string>();
            // Only double-quoted values are read. A bare attribute such as checked or selected
            // maps to an empty string, and keys are lower-cased, so lookups by lower-case name
            // work.
            foreach (Match m in Regex.Matches(tag, "([\\w:.$-]+)(?:=\"([^\"]*)\")?"))
                a[m.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return a;
        }
    }
}
