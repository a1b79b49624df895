using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ALASetup;
using GalneTro;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The setup program (002): how Program picks its mode from the registry, and the install
    /// wizard's pages, driven through its own buttons in a real window (Xvfb when no display).
    /// </summary>
    public class SetupTests
    {
        private const string serviceKey = @"SYSTEM\CurrentControlSet\Services\" + ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerServiceName;
        internal const string compactKey = @"SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0";

        /// <summary>Runs body with key (under HKLM) holding values, then puts the key back as it was.</summary>
        internal static void WithKey(string key, Dictionary<string, object> values, Action body)
        {
            bool existed = Registry.LocalMachine.OpenSubKey(key) != null;
            string created = key;   // the topmost key this call creates
            while (created.Contains("\\") && Registry.LocalMachine.OpenSubKey(created.Substring(0, created.LastIndexOf('\\'))) == null)
                created = created.Substring(0, created.LastIndexOf('\\'));
            try
            {
                if (values == null)
                {
                    if (existed) Registry.LocalMachine.DeleteSubKeyTree(key);
                }
                else
                    using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
                        foreach (var value in values)
                            k.SetValue(value.Key, value.Value);
                body();
            }
            finally
            {
                if (!existed && Registry.LocalMachine.OpenSubKey(created) != null)
                    Registry.LocalMachine.DeleteSubKeyTree(created);
            }
        }

        private static SetUpMode ModeWithImagePath(string imagePath)
        {
            SetUpMode mode = SetUpMode.uninstall;
            WithKey(serviceKey, imagePath == null ? null : new Dictionary<string, object> { { "ImagePath", imagePath } },
                () => mode = new SetUpModeUtil().GetSetUpMode());
            return mode;
        }

        [Fact]
        public void Mode_comes_from_the_service_key_and_the_installed_version()
        {
            // The installed service (the setup's version, 2.0.0.0) at its path as
            // WindowsServiceHelper.InstallService stores it in the service key: unquoted.
            string service = typeof(AccountLockoutNotifier.EventAnalyzer).Assembly.Location;
            string older = typeof(ScopeDetails).Assembly.Location;    // GalneTro, 0.0.0.0

            Assert.Equal(SetUpMode.install, ModeWithImagePath(null));
            Assert.Equal(SetUpMode.Reinstall, ModeWithImagePath(service));
            // As the service control manager keeps a path with spaces: quoted, maybe with arguments.
            Assert.Equal(SetUpMode.Reinstall, ModeWithImagePath("\"" + service + "\" -service"));
            Assert.Equal(SetUpMode.UpGrade, ModeWithImagePath(older));
            string setupVersion = typeof(SetUpModeUtil).Assembly.GetName().Version.ToString();
            SetUpModeUtil.PreviousVersions.Add(setupVersion);
            try
            {
                Assert.Equal(SetUpMode.DownGrade, ModeWithImagePath(older));
            }
            finally
            {
                SetUpModeUtil.PreviousVersions.Remove(setupVersion);
            }
        }

        /// <summary>The wizard, shown, with the object picker's library where its constructor copies it from.</summary>
        internal sealed class Wizard : IDisposable
        {
            public readonly ALASetupForm Form;
            /// <summary>Texts of the message boxes closed by the watchdog while a button ran.</summary>
            public readonly List<string> Messages = new List<string>();
            private readonly string copiedPicker;

            public Wizard(bool showGpoPage)
            {
                string exeDir = Path.GetDirectoryName(typeof(ALASetupForm).Assembly.Location);
                string picker = Path.Combine(exeDir, "DirectoryObjectPicker", IntPtr.Size == 8 ? "64" : "32");
                Directory.CreateDirectory(picker);
                File.Copy(typeof(ElreVan.DirectoryService.DSObjectPicker).Assembly.Location, Path.Combine(picker, "DirectoryObjectPicker.dll"), true);
                copiedPicker = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "DirectoryObjectPicker.dll");
                bool pickerExisted = File.Exists(copiedPicker);
                Form = new ALASetupForm();
                if (pickerExisted) copiedPicker = null;
                Form.Show();
                Application.DoEvents();
                Set("isShowGPOSettings", showGpoPage);
                // What Agree does once the prerequisites and the domain check pass: this machine
                // has neither IIS nor a domain, so Agree itself stops there.
                Get<Control>("licenseAgreement1").Visible = false;
                Get<Button>("btnAgree").Visible = false;
                Get<Button>("btnBack").Visible = true;
                Get<Button>("btnNext").Visible = true;
                Call("InstallationPathVisible");
            }

            public T Get<T>(string field) => (T)typeof(ALASetupForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
            public void Set(string field, object value) => typeof(ALASetupForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, value);
            public void Call(string method) => typeof(ALASetupForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, null);

            private static readonly string[] pages = { "licenseAgreement1", "installationPath1", "gpoSettings1", "addorEditScope1",
                "sqlServerConfiguration1", "iisConfigurationOption1", "virtualDirInfoFetch1", "webSiteInfoFetch1", "progressBar1" };

            /// <summary>The one visible page.</summary>
            public string Page => string.Join("+", pages.Where(p => Get<Control>(p).Visible));

            /// <summary>Clicks a button; a message box it opens is closed by a timer and its text kept.</summary>
            public void Click(string button)
            {
                var watchdog = new Timer { Interval = 300 };
                watchdog.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Modal).ToList())
                    {
                        // Mono's message box draws its text itself and keeps it in msgbox_text.
                        Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) ?? box.Text);
                        box.Close();
                    }
                };
                watchdog.Start();
                try
                {
                    // A hidden button can't be clicked; OnClick is what a click raises.
                    Assert.True(Get<Button>(button).Visible, button + " is hidden");
                    typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Button>(button), new object[] { EventArgs.Empty });
                    Application.DoEvents();
                }
                finally
                {
                    watchdog.Dispose();
                }
            }

            public void Dispose()
            {
                Set("isOperationInterrupted", false);
                Form.Close();
                Form.Dispose();
                if (copiedPicker != null && File.Exists(copiedPicker))
                    File.Delete(copiedPicker);
            }
        }

        /// <summary>Clicks through pages, checking the page after each click.</summary>
        internal static void Walk(Wizard wizard, params string[] clicksAndPages)
        {
            for (int i = 0; i < clicksAndPages.Length; i += 2)
            {
                wizard.Click(clicksAndPages[i]);
                Assert.Empty(wizard.Messages);
                Assert.Equal(clicksAndPages[i + 1], wizard.Page);
            }
        }

        /// <summary>
        /// Next and Back over every page, with the GPO page shown or skipped. The scope page holds
        /// one scope and SQL Server Compact counts as installed (its registry keys), so that the
        /// scope and SQL pages let Next through.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Wizard_pages_follow_in_order_with_the_GPO_page_shown_or_skipped(bool showGpoPage)
        {
            var installed = new Dictionary<string, object> { { "Version", "4.0.0.0" } };
            WithKey(compactKey + @"\x86", installed, () => WithKey(compactKey + @"\amd64", installed, () =>
            {
                using (var wizard = new Wizard(showGpoPage))
                {
                    Assert.Equal("installationPath1", wizard.Page);
                    wizard.Get<InstallationPath>("installationPath1").InstallationRootPath = Path.GetTempPath();
                    var scope = wizard.Get<AddorEditScope>("addorEditScope1");
                    ((List<ScopeDetails>)typeof(AddorEditScope).GetField("scopes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scope))
                        .Add(new ScopeDetails("corp.local", "DC=corp,DC=local", "dc1.corp.local", "admin", null));

                    string afterPath = showGpoPage ? "gpoSettings1" : "addorEditScope1";
                    Walk(wizard, "btnNext", afterPath);
                    if (showGpoPage)
                        Walk(wizard, "btnNext", "addorEditScope1");
                    Walk(wizard, "btnNext", "sqlServerConfiguration1", "btnNext", "iisConfigurationOption1", "btnNext", "virtualDirInfoFetch1");
                    Assert.True(wizard.Get<Button>("btnInstall").Visible);
                    Assert.False(wizard.Get<Button>("btnNext").Visible);

                    Walk(wizard, "btnBack", "iisConfigurationOption1");
                    ((RadioButton)typeof(IISConfigurationOption).GetField("rdBtnWebSite", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(wizard.Get<IISConfigurationOption>("iisConfigurationOption1"))).Checked = true;
                    Walk(wizard, "btnNext", "webSiteInfoFetch1", "btnBack", "iisConfigurationOption1",
                        "btnBack", "sqlServerConfiguration1", "btnBack", "addorEditScope1");
                    if (showGpoPage)
                        Walk(wizard, "btnBack", "gpoSettings1");
                    Walk(wizard, "btnBack", "installationPath1", "btnBack", "licenseAgreement1");
                    Assert.True(wizard.Get<Button>("btnAgree").Visible);
                }
            }));
        }

        [Fact]
        public void Path_and_scope_pages_refuse_an_empty_entry()
        {
            using (var wizard = new Wizard(false))
            {
                var path = wizard.Get<InstallationPath>("installationPath1");
                path.InstallationRootPath = "";
                wizard.Click("btnNext");
                Assert.Equal("installationPath1", wizard.Page);
                Assert.Contains(Common.installationPathErrorMsg.Replace("\n", " "), wizard.Messages.Single().Replace("\n", " "));

                wizard.Messages.Clear();
                path.InstallationRootPath = Path.GetTempPath();
                wizard.Click("btnNext");
                Assert.Equal("addorEditScope1", wizard.Page);
                wizard.Click("btnNext");
                Assert.Equal("addorEditScope1", wizard.Page);
                Assert.Contains("Please add at least one domain to monitor.", wizard.Messages.Single());
            }
        }
    }
}
