using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Microsoft.Win32;
using WebSiteConfig;
using Xunit;

namespace Security.Tests
{
    /// <summary>WebConfigIIS on the IIS configuration file kept in a scratch folder, and on InetStp.</summary>
    public class WebConfigIISTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "iis-" + Guid.NewGuid().ToString("N"));
        private readonly string previousSetting = Environment.GetEnvironmentVariable("IIS_STANDIN_DIR");

        public WebConfigIISTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "web"));
            Environment.SetEnvironmentVariable("IIS_STANDIN_DIR", Path.Combine(folder, "config"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("IIS_STANDIN_DIR", previousSetting);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void A_web_site_and_its_virtual_directory_are_stored_found_and_deleted()
        {
            string web = Path.Combine(folder, "web"), url = null;

            string id = WebConfigIIS.CreateWebSite("ALA", "8081", "", "ala.example", web, ref url);
            Assert.Equal("http://ala.example:8081", url);
            Assert.Equal("", WebConfigIIS.CreateWebSite("ala", "8082", "", "", web, ref url));
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, string>("/w3svc/" + id, "ALA"), WebConfigIIS.GetWebSitesWithIdentifier());

            Assert.True(WebConfigIIS.CreateVirtualDirectory("/w3svc/" + id, "analyzer", web, ref url));
            Assert.False(WebConfigIIS.CreateVirtualDirectory(id, "analyzer", web, ref url));
            Assert.True(WebConfigIIS.IsVirtualDirectoryExist(id, "analyzer"));
            Assert.Equal("http://ala.example:8081/analyzer" + WebConfig.VirtualDirectoryValidation,
                         WebConfigIIS.GetUrl(id, "analyzer", WebConfigIIS.IsSSLEnabled(id, "analyzer")) + WebConfig.VirtualDirectoryValidation);
            string stored = File.ReadAllText(Path.Combine(folder, "config", "applicationHost.config"));
            Assert.Contains("/analyzer", stored);

            WebConfigIIS.AddPagesInDocuments(id, "analyzer", "ALASetup");
            var page = XDocument.Load(Path.Combine(web, "web.config")).Descendants("add").Single();
            Assert.Equal("Login.aspx", (string)page.Attribute("value"));

            WebConfigIIS.EnableSSLiis7("0A1B", id, "8443");
            Assert.Equal("https://localhost:8443", WebConfigIIS.GetUrl(id, "", true));
            Assert.True(WebConfigIIS.IsPortInUse(8443, ""));

            WebConfigIIS.DeleteWebSiteOrVirtualDir(id, "analyzer");
            Assert.False(WebConfigIIS.IsVirtualDirectoryExist(id, "analyzer"));
            WebConfigIIS.DeleteWebSiteOrVirtualDir(id, "");
            Assert.Empty(WebConfigIIS.GetWebSitesWithIdentifier());
        }

        [Fact]
        public void IsPortInUse_sees_a_listening_program()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Assert.True(WebConfigIIS.IsPortInUse(((IPEndPoint)listener.LocalEndpoint).Port, ""));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void The_IIS_version_comes_from_InetStp()
        {
            const string inetStp = @"SOFTWARE\Microsoft\InetStp";
            bool existed = Registry.LocalMachine.OpenSubKey(inetStp) != null;
            object previous = Registry.LocalMachine.OpenSubKey(inetStp)?.GetValue("MajorVersion");
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(inetStp))
                    key.SetValue("MajorVersion", 10, RegistryValueKind.DWord);
                Assert.Equal(10, WebConfigIIS.GetIISVersion());
                Assert.True(WebConfigIIS.IsIISInstalled());
            }
            finally
            {
                if (!existed)
                    Registry.LocalMachine.DeleteSubKeyTree(inetStp);
                else
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(inetStp))
                        if (previous == null) key.DeleteValue("MajorVersion", false);
                        else key.SetValue("MajorVersion", previous);
            }
        }
    }
}
