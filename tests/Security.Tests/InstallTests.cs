using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ALASetup;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;
using GalneTro;
using Microsoft.Win32;
using WebSiteConfig;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The setup's jobs as its forms run them: Install (StartInstallaion, then RevertInstallation on
    /// failure), Uninstall and VersionUpdation, on an install root and an IIS stand-in folder in a
    /// scratch folder. The setup's payload (WindowsServiceFiles/, WebServiceFiles/ beside ALASetup)
    /// is laid out by 002_ALASetup/start.sh once for the class and removed after it; the database
    /// settings in the registry are put back after each test.
    /// </summary>
    public class InstallTests : IClassFixture<InstallTests.Payload>, IDisposable
    {
        private const string dbKey = @"SOFTWARE\Wow6432Node\ElreVan Technologies\ElreVanDB";
        private readonly string scratch = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
        private readonly string root, quaberio, previousIis = Environment.GetEnvironmentVariable(ServerManagerSetting);
        private static readonly string setupDir = Path.GetDirectoryName(typeof(Install).Assembly.Location);
        private readonly List<string> payload;
        private readonly Dictionary<string, object> dbValues;
        private readonly List<StepInProgressEventArgs> steps = new List<StepInProgressEventArgs>();
        private const string ServerManagerSetting = "IIS_STANDIN_DIR";

        public InstallTests(Payload payload)
        {
            this.payload = payload.Folders;
            root = Path.Combine(scratch, "ALA");
            quaberio = Path.Combine(root, "QUABERIO");
            Environment.SetEnvironmentVariable(ServerManagerSetting, Path.Combine(scratch, "iis"));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(dbKey))
                dbValues = key?.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(ServerManagerSetting, previousIis);
            if (Directory.Exists(scratch)) Directory.Delete(scratch, true);
            if (Registry.LocalMachine.OpenSubKey(dbKey) != null) Registry.LocalMachine.DeleteSubKeyTree(dbKey);
            if (dbValues != null)
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(dbKey))
                    foreach (var value in dbValues) key.SetValue(value.Key, value.Value);
        }

        /// <summary>
        /// The payload, laid out once for the class: start.sh lays the setup out (its argument "none"
        /// makes the setup exit at once) after a run of the service has left its database beside it;
        /// its payload folders are moved beside ALASetup, and removed after the class.
        /// </summary>
        public sealed class Payload : IDisposable
        {
            public readonly List<string> Folders = new List<string>();

            public Payload()
            {
                string repo = SiteFixture.Root(), layout = Path.Combine(setupDir, "layout");
                string runFile = Path.Combine(repo, "004_AccountLockoutNotifier", "bin", "Debug", SQLDBConnection.ElreVanALADBName + ".sdf");
                bool madeRunFile = !File.Exists(runFile);
                if (madeRunFile) File.WriteAllText(runFile, "");
                var start = new ProcessStartInfo("bash", "002_ALASetup/start.sh none") { WorkingDirectory = repo, UseShellExecute = false };
                start.EnvironmentVariables["SETUP_DIR"] = layout;
                using (Process process = Process.Start(start))
                    process.WaitForExit();
                if (madeRunFile) File.Delete(runFile);
                foreach (string folder in new[] { Common.WindowsServiceFiles, Common.WebServiceFiles })
                {
                    Folders.Add(Path.Combine(setupDir, folder));
                    if (Directory.Exists(Folders.Last())) Directory.Delete(Folders.Last(), true);
                    Directory.Move(Path.Combine(layout, folder), Folders.Last());
                }
                Directory.Delete(layout, true);
            }

            public void Dispose()
            {
                Folders.ForEach(dir => Directory.Delete(dir, true));
            }
        }

        private static readonly ScopeDetails scope = new ScopeDetails("corp.test", "DC=corp,DC=test", "dc1.corp.test", "admin", SecureStringUtil.GetSecureStringFromPasswordString("pw"));

        private Install NewInstall(IISConfigurationDetails iis, params ScopeDetails[] scopes)
        {
            // The SQL page's details for SQL Server Compact: no server, user or password.
            var sql = new Dictionary<string, string> { { AppConfiguration.sqlServerKey, "" }, { AppConfiguration.sqlUserNameKey, "" }, { AppConfiguration.sqlPasswordKey, "" } };
            var install = new Install(root, SQLServerType.SqlCompactEdition, sql, scopes.Select(s => ScopeDetails.GetScopeDetailAsXElement(s).ToString()).ToList(), iis);
            install.StepInProgress += (s, e) => steps.Add(e);
            return install;
        }

        private static IISConfigurationDetails VirtualDirectory(string siteId) =>
            new IISConfigurationDetails { IsVirtualDirectory = true, websiteIdentifier = siteId, alias = "ala", SSLPort = "" };

        /// <summary>A web site already in IIS (the stand-in's file), as the virtual directory page lists it.</summary>
        private static string ExistingSite()
        {
            string url = null;
            return "/w3svc/" + WebConfigIIS.CreateWebSite("Default Web Site", "8081", "", "", Path.GetTempPath(), ref url);
        }

        private string Messages => string.Join("\n", steps.Select(s => (s.Revert ? "REVERT " : "") + s.MessageToDisplay));

        [Fact]
        public void Without_scopes_the_install_stops_at_the_service_control_manager()
        {
            Install install = NewInstall(VirtualDirectory(ExistingSite()));

            Assert.False(install.StartInstallaion());
            Assert.Contains(steps, s => s.MessageToDisplay == "Installing Windows Service...");
            Assert.True(steps.Last().Revert, Messages);
            Assert.DoesNotContain(steps, s => s.MessageToDisplay == "Creating Web Service...");

            // What came before: the payload start.sh lays out (the service's build without its
            // database, the site's pages and bin/) copied, and the Compact edition's settings stored.
            Assert.Empty(Directory.GetFiles(Path.Combine(setupDir, Common.WindowsServiceFiles), "*.sdf"));
            Assert.True(File.Exists(Path.Combine(quaberio, "WindowsServiceFiles", "AccountLockoutNotifier.exe")));
            string webDir = Path.Combine(quaberio, "WebServiceFiles");
            Assert.True(File.Exists(Path.Combine(webDir, "login.aspx")) && File.Exists(Path.Combine(webDir, "bin", "LanreVik.dll")));
            Assert.Empty(Directory.GetFiles(webDir, "*.cs", SearchOption.AllDirectories));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(dbKey))
                Assert.Equal(new object[] { "", "SqlCompactEdition" }, new[] { key.GetValue("SQLServerNameWithInstance"), key.GetValue("SQLAuthUserName") });

            install.RevertInstallation();
            Assert.False(Directory.Exists(root));
        }

        /// <summary>
        /// A copy that fails stops the install before the database: a subfolder of the web client's
        /// payload that can't be made (a file of its name stands in the way) while the later ones
        /// copy, and then a missing payload folder.
        /// </summary>
        [Fact]
        public void A_failed_copy_of_the_payload_stops_the_install()
        {
            string web = payload[1], aside = payload[1] + ".aside", webDir = Path.Combine(quaberio, "WebServiceFiles");
            Directory.CreateDirectory(webDir);
            File.WriteAllText(Path.Combine(webDir, Path.GetFileName(Directory.GetDirectories(web)[0])), "");
            Assert.False(NewInstall(VirtualDirectory(ExistingSite())).StartInstallaion());
            Assert.Equal("Web client File directory could not be created", steps.Last().MessageToDisplay);

            steps.Clear();
            Directory.Move(web, aside);
            try
            {
                Assert.False(NewInstall(VirtualDirectory(ExistingSite())).StartInstallaion());
                Assert.StartsWith("Source path", steps[steps.Count - 2].MessageToDisplay);
                Assert.Equal("Web client File directory could not be created", steps.Last().MessageToDisplay);
            }
            finally
            {
                Directory.Move(aside, web);
            }
        }

        /// <summary>SSL asked for on IIS 8 or later is bound by IIS 7's routine: an https binding on the site.</summary>
        [Fact]
        public void SSL_is_bound_on_IIS_8()
        {
            string siteId = ExistingSite();
            SetupTests.WithKey(@"SOFTWARE\Microsoft\InetStp", new Dictionary<string, object> { { "MajorVersion", 8 } },
                () => NewInstall(VirtualDirectory(siteId)).EnableSSL(siteId, "0a1b2c3d", "8443"));
            Assert.True(WebConfigIIS.IsSSLEnabled(siteId));
        }

        /// <summary>The IIS step alone, after the files were copied, then the uninstall and upgrade of that install.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void The_IIS_step_stores_the_site_and_the_settings_that_uninstall_and_upgrade_read(bool virtualDirectory)
        {
            string siteId = ExistingSite();
            var iis = virtualDirectory ? VirtualDirectory(siteId)
                : new IISConfigurationDetails { websitename = "ALA", port = "8092", IPaddress = "", hostHeader = "ala.test", SSLPort = "" };
            string webDir = Path.Combine(quaberio, "WebServiceFiles"), windowsDir = Path.Combine(quaberio, "WindowsServiceFiles");
            Directory.CreateDirectory(webDir);
            Directory.CreateDirectory(windowsDir);
            Install install = NewInstall(iis);

            Assert.True(install.CreateWebClient(), Messages);

            var host = XDocument.Load(Path.Combine(scratch, "iis", "applicationHost.config"));
            var site = host.Descendants("site").Single(s => (string)s.Attribute("name") == (virtualDirectory ? "Default Web Site" : "ALA"));
            var application = site.Elements("application").Single(a => (string)a.Attribute("path") == (virtualDirectory ? "/ala" : "/"));
            Assert.Equal(webDir, (string)application.Element("virtualDirectory").Attribute("physicalPath"));
            Assert.True(File.Exists(Path.Combine(webDir, "web.config")));   // the login page as default document
            var settings = XElement.Load(Path.Combine(quaberio, "Config", "AccountLockoutSettings.xml"));
            string serverId = (string)settings.Attribute("serverID"), alias = (string)settings.Attribute("alias");
            Assert.Equal(virtualDirectory ? siteId : (string)site.Attribute("id"), serverId);
            Assert.Equal(virtualDirectory ? "ala" : "", alias);
            var remoting = XElement.Load(Path.Combine(quaberio, "Config", "RemotingScopeSettings.xml"));
            Assert.Equal((string)site.Attribute("name"), (string)remoting.Element("websitename"));

            // Upgrade (InstallOrUnInstallForm gives it the QUABERIO folder): stopping the service is
            // its first step, Windows' service control manager, which ends it with a message box.
            var update = new VersionUpdation { InstallatedPath = quaberio };
            update.StepInProgress += (s, e) => steps.Add(e);
            List<string> boxes = CloseMessageBoxes(() => Assert.False(update.StartUpdate()));
            Assert.Single(boxes);
            // Its next steps on their own: new payload over the install, and the login address
            // from the install's Config XML.
            payload.ForEach(dir => File.WriteAllText(Path.Combine(dir, "part.txt"), "v2"));
            File.WriteAllText(Path.Combine(webDir, "old.txt"), "");
            Assert.True(update.OverWriteWindowsFiles(windowsDir));
            Assert.True(update.OverWriteWebFiles(webDir));
            Assert.False(File.Exists(Path.Combine(webDir, "old.txt")));
            Assert.Equal("v2", File.ReadAllText(Path.Combine(windowsDir, "part.txt")));
            Assert.Equal("v2", File.ReadAllText(Path.Combine(webDir, "part.txt")));
            // The site's own web.config, copied over the installed one, keeps the login page as default document.
            Assert.Equal("Login.aspx", (string)XElement.Load(Path.Combine(webDir, "web.config")).Descendants("defaultDocument").Descendants("add").Single().Attribute("value"));
            Assert.Equal(virtualDirectory ? "http://localhost:8081/ala/Login.aspx" : "http://ala.test:8092/Login.aspx", update.targetpath);

            // Uninstall, with the site and alias the form reads from the same file: its first step
            // removes the service through the service control manager (Windows'), whose failure
            // ends it before the site, the shortcuts and the files.
            steps.Clear();
            var uninstall = new Uninstall(quaberio, serverId, alias);
            uninstall.StepInProgress += (s, e) => steps.Add(e);
            Assert.False(uninstall.StartUninstall());
            Assert.True(steps.Last().Revert, Messages);
            Assert.Contains("advapi32", steps.Last().MessageToDisplay);
            Assert.Contains(virtualDirectory ? "/ala" : "ALA", File.ReadAllText(Path.Combine(scratch, "iis", "applicationHost.config")));
            Assert.True(Directory.Exists(webDir));
        }

        /// <summary>
        /// From the wizard (its licence page passed as SetupTests does: this machine has no domain),
        /// Compact edition and a virtual directory: Install shows each step on the progress page,
        /// stops at the audit policy (the scope's Default Domain Policy on its SYSVOL share) and reverts.
        /// IIS's InetStp key stands for the IIS stand-in.
        /// </summary>
        [Fact]
        public void The_wizard_installs_up_to_the_audit_policy_and_reverts()
        {
            var compact = new Dictionary<string, object> { { "Version", "4.0.0.0" } };
            string siteId = ExistingSite();
            SetupTests.WithKey(@"SOFTWARE\Microsoft\InetStp", new Dictionary<string, object> { { "MajorVersion", 7 } }, () =>
            SetupTests.WithKey(SetupTests.compactKey + @"\x86", compact, () => SetupTests.WithKey(SetupTests.compactKey + @"\amd64", compact, () =>
            {
                using (var wizard = new SetupTests.Wizard(false))
                {
                    wizard.Get<InstallationPath>("installationPath1").InstallationRootPath = root;
                    ((List<ScopeDetails>)typeof(AddorEditScope).GetField("scopes", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(wizard.Get<AddorEditScope>("addorEditScope1"))).Add(scope);
                    SetupTests.Walk(wizard, "btnNext", "addorEditScope1", "btnNext", "sqlServerConfiguration1", "btnNext", "iisConfigurationOption1",
                        "btnNext", "virtualDirInfoFetch1");
                    Assert.Equal(SQLServerType.SqlCompactEdition, wizard.Get<SQLServerConfiguration>("sqlServerConfiguration1").sqlServerType);
                    var progress = new List<string>();
                    IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(child => All(child).Prepend(child));
                    All(wizard.Get<ALASetup.ProgressBar>("progressBar1")).ToList().ForEach(c => c.TextChanged += (s, e) => progress.Add(c.Text));

                    // With the virtual directory's name emptied, Install says so and stays on the page.
                    var alias = (TextBox)typeof(VirtualDirInfoFetch).GetField("tbAlias", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard.Get<VirtualDirInfoFetch>("virtualDirInfoFetch1"));
                    string name = alias.Text;
                    alias.Text = "";
                    wizard.Click("btnInstall");
                    Assert.Equal("virtualDirInfoFetch1", wizard.Page);
                    Assert.Equal("Virtual directory name can't be blank", wizard.Messages.Single());
                    wizard.Messages.Clear();
                    alias.Text = name;

                    wizard.Click("btnInstall");

                    Assert.Equal("progressBar1", wizard.Page);
                    Assert.Contains("SYSVOL", wizard.Messages.Single());
                    Assert.Contains(progress, p => p.Contains("Initialising settings in DB."));
                    Assert.Contains(progress, p => p.Contains("Rollback complete..."));
                    // The audit policy is the first Windows-only step: nothing after it ran.
                    Assert.DoesNotContain(progress, p => p.Contains("Installing Windows Service"));
                    Assert.False(Directory.Exists(root));
                    Assert.DoesNotContain("ElreVanAccountLockoutNotifier", File.ReadAllText(Path.Combine(scratch, "iis", "applicationHost.config")));
                    Assert.True(wizard.Get<Button>("btnFinish").Visible);
                }
            })));
        }

        /// <summary>Runs body; message boxes it opens are closed by a timer, and their texts returned.</summary>
        private static List<string> CloseMessageBoxes(Action body)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) ?? box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                body();
            }
            return texts;
        }
    }
}
