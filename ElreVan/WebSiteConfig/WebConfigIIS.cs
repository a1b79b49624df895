using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ElreVan.Utilities;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using WebSiteConfig.Exceptions;

namespace WebSiteConfig
{
    /// <summary>
    /// Sets up the web client in IIS: the version and prerequisites from the registry, ASP.NET
    /// registration through aspnet_regiis, and sites, virtual directories and SSL bindings through
    /// Microsoft.Web.Administration (IIS 7 and later; SSL on IIS 6 goes through the metabase).
    /// A site is named by its metabase path "/w3svc/N" or by its number N.
    /// </summary>
    public static class WebConfigIIS
    {
        private const string InetStpKey = @"SOFTWARE\Microsoft\InetStp";

        /// <summary>IIS's MajorVersion from InetStp (native, then 32-bit view); null when IIS is absent.</summary>
        public static int? GetIISVersion()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(InetStpKey);
            if (key == null)
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\InetStp");
            if (key == null)
                return null;
            using (key)
            {
                object version = key.GetValue("MajorVersion");
                return version == null ? (int?)null : Convert.ToInt32(version);
            }
        }

        public static bool IsIISInstalled()
        {
            return GetIISVersion() > 0;
        }

        public static bool IsDotNet3Point5Installed()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5"))
                return key != null && Convert.ToInt32(key.GetValue("Install")) == 1;
        }

        /// <summary>Registers this framework's ASP.NET with IIS (aspnet_regiis -i).</summary>
        public static void InstallAspVersion()
        {
            RunAspNetRegIis("-i");
        }

        /// <summary>Registers ASP.NET and allows it among IIS 6's web service extensions.</summary>
        public static void EnableAspVersion()
        {
            RunAspNetRegIis("-i -enable");
        }

        private static void RunAspNetRegIis(string arguments)
        {
            Tracer.LogEntrace(arguments);
            string tool = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "aspnet_regiis.exe");
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                        throw new AspNetRegistrationException(tool + " " + arguments + " exited with " + process.ExitCode);
                }
            }
            catch (Win32Exception e)
            {
                throw new AspNetRegistrationException("Could not run " + tool + ": " + e.Message, e);
            }
            Tracer.LogExit();
        }

        /// <summary>Pairs of site identifier (/w3svc/N) and site name.</summary>
        public static IEnumerable<KeyValuePair<string, string>> GetWebSitesWithIdentifier()
        {
            using (var manager = new ServerManager())
                return manager.Sites.Select(s => new KeyValuePair<string, string>("/w3svc/" + s.Id, s.Name)).ToList();
        }

        public static string GetWebSiteNameForThisIdentifier(string siteId)
        {
            using (var manager = new ServerManager())
                return GetSite(manager, siteId).Name;
        }

        /// <summary>
        /// Creates a site bound to http on ip:port with the host header and returns its number.
        /// When the name or the binding is taken, returns an empty string and url says why;
        /// otherwise url is the new site's address.
        /// </summary>
        public static string CreateWebSite(string name, string port, string ip, string hostHeader, string path, ref string url)
        {
            Tracer.LogEntrace(name, port, ip, hostHeader, path);
            string bindingInformation = (string.IsNullOrEmpty(ip) ? "*" : ip) + ":" + int.Parse(port) + ":" + hostHeader;
            using (var manager = new ServerManager())
            {
                if (manager.Sites.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                    url = " A web site named " + name + " exists.";
                else if (manager.Sites.SelectMany(s => s.Bindings).Any(b => string.Equals(b.BindingInformation, bindingInformation, StringComparison.OrdinalIgnoreCase)))
                    url = " The binding " + bindingInformation + " is used by another web site.";
                else
                {
                    Site site = manager.Sites.Add(name, "http", bindingInformation, path);
                    manager.CommitChanges();
                    url = Url(site, string.Empty, false);
                    Tracer.LogExit(site.Id, url);
                    return site.Id.ToString();
                }
            }
            Tracer.LogExit(url);
            return string.Empty;
        }

        /// <summary>
        /// Adds the application /alias at path to the site. False, with the reason in url, when the
        /// site is missing or the alias is taken; otherwise url is the new directory's address.
        /// </summary>
        public static bool CreateVirtualDirectory(string siteId, string alias, string path, ref string url)
        {
            Tracer.LogEntrace(siteId, alias, path);
            using (var manager = new ServerManager())
            {
                Site site = FindSite(manager, siteId);
                if (site == null)
                    url = " No web site has the identifier " + siteId + ".";
                else if (site.Applications["/" + alias] != null)
                    url = " " + site.Name + " already has /" + alias + ".";
                else
                {
                    site.Applications.Add("/" + alias, path);
                    manager.CommitChanges();
                    url = Url(site, alias, false);
                    Tracer.LogExit(url);
                    return true;
                }
            }
            Tracer.LogExit(url);
            return false;
        }

        public static bool IsVirtualDirectoryExist(string siteId, string alias)
        {
            using (var manager = new ServerManager())
            {
                Site site = FindSite(manager, siteId);
                return site != null && site.Applications["/" + alias] != null;
            }
        }

        /// <summary>
        /// Makes the login page the default document of the site's root (empty alias) or of the
        /// virtual directory, in the web.config of its physical folder (system.webServer/defaultDocument).
        /// </summary>
        public static void AddPagesInDocuments(string siteId, string alias, string caller)
        {
            Tracer.LogEntrace(siteId, alias, caller);
            string folder;
            using (var manager = new ServerManager())
            {
                Application application = GetSite(manager, siteId).Applications["/" + alias];
                if (application == null)
                    throw new DirectoryNotFoundException("The web site " + siteId + " has no /" + alias + ".");
                folder = Environment.ExpandEnvironmentVariables(application.VirtualDirectories["/"].PhysicalPath);
            }
            string webConfig = Path.Combine(folder, "web.config");
            XDocument document = File.Exists(webConfig) ? XDocument.Load(webConfig) : new XDocument(new XElement("configuration"));
            XElement files = document.Root;
            foreach (string name in new[] { "system.webServer", "defaultDocument", "files" })
            {
                XElement child = files.Element(name);
                if (child == null)
                    files.Add(child = new XElement(name));
                files = child;
            }
            if (!files.Elements("add").Any(a => string.Equals((string)a.Attribute("value"), WebConfig.LoginPage, StringComparison.OrdinalIgnoreCase)))
                files.AddFirst(new XElement("add", new XAttribute("value", WebConfig.LoginPage)));
            document.Save(webConfig);
            Tracer.LogExit(webConfig);
        }

        /// <summary>IIS 6: binds the certificate and the SSL port to the site in the metabase.</summary>
        public static void EnableSSLiis6(string thumbPrint, string siteId, string sslPort)
        {
            Tracer.LogEntrace(thumbPrint, siteId, sslPort);
            using (var site = new DirectoryEntry("IIS://localhost/w3svc/" + SiteNumber(siteId)))
            {
                site.Properties["SecureBindings"].Value = ":" + int.Parse(sslPort) + ":";
                site.Properties["SSLCertHash"].Value = Hash(thumbPrint);
                site.Properties["SSLStoreName"].Value = "MY";
                site.CommitChanges();
            }
            Tracer.LogExit();
        }

        /// <summary>IIS 7: adds an https binding on the port that serves the certificate from the machine's My store.</summary>
        public static void EnableSSLiis7(string thumbPrint, string siteId, string sslPort)
        {
            Tracer.LogEntrace(thumbPrint, siteId, sslPort);
            using (var manager = new ServerManager())
            {
                GetSite(manager, siteId).Bindings.Add("*:" + int.Parse(sslPort) + ":", Hash(thumbPrint), "My");
                manager.CommitChanges();
            }
            Tracer.LogExit();
        }

        /// <summary>Whether the site has an https binding; false when there is no such site.</summary>
        public static bool IsSSLEnabled(string siteId)
        {
            using (var manager = new ServerManager())
            {
                Site site = FindSite(manager, siteId);
                return site != null && site.Bindings.Any(b => b.Protocol == "https");
            }
        }

        /// <summary>A virtual directory is served over its site's bindings.</summary>
        public static bool IsSSLEnabled(string siteId, string alias)
        {
            return IsSSLEnabled(siteId);
        }

        /// <summary>The address of the site's root (empty alias) or virtual directory, over https or http.</summary>
        public static string GetUrl(string siteId, string alias, bool ssl)
        {
            using (var manager = new ServerManager())
                return Url(GetSite(manager, siteId), alias, ssl);
        }

        /// <summary>Whether a site is bound to the port on this ip (or all addresses), or a program listens on it.</summary>
        public static bool IsPortInUse(int port, string ip)
        {
            using (var manager = new ServerManager())
                foreach (Binding binding in manager.Sites.SelectMany(s => s.Bindings))
                {
                    string[] parts = binding.BindingInformation.Split(':');
                    if (parts.Length == 3 && parts[1] == port.ToString()
                        && (string.IsNullOrEmpty(ip) || parts[0] == "*" || parts[0] == ip))
                        return true;
                }
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(endPoint => endPoint.Port == port);
        }

        /// <summary>Removes the site (empty alias) or its virtual directory; nothing when neither exists.</summary>
        public static void DeleteWebSiteOrVirtualDir(string siteId, string alias)
        {
            Tracer.LogEntrace(siteId, alias);
            using (var manager = new ServerManager())
            {
                Site site = FindSite(manager, siteId);
                if (site != null && string.IsNullOrEmpty(alias))
                    manager.Sites.Remove(site);
                else if (site != null)
                {
                    Application application = site.Applications["/" + alias];
                    if (application != null)
                        site.Applications.Remove(application);
                }
                manager.CommitChanges();
            }
            Tracer.LogExit();
        }

        private static string Url(Site site, string alias, bool ssl)
        {
            string protocol = ssl ? "https" : "http";
            Binding binding = site.Bindings.FirstOrDefault(b => b.Protocol == protocol);
            if (binding == null)
                throw new InvalidOperationException(site.Name + " has no " + protocol + " binding.");
            string[] parts = binding.BindingInformation.Split(':');
            string host = parts.Length > 2 && parts[2] != "" ? parts[2] : parts[0] == "*" || parts[0] == "" ? "localhost" : parts[0];
            string port = parts.Length > 1 && parts[1] != (ssl ? "443" : "80") ? ":" + parts[1] : "";
            return protocol + "://" + host + port + (string.IsNullOrEmpty(alias) ? "" : "/" + alias);
        }

        private static long? SiteNumber(string siteId)
        {
            if (siteId == null)
                return null;
            string number = siteId.Substring(siteId.LastIndexOf('/') + 1);
            long id;
            if (long.TryParse(number, out id))
                return id;
            return null;
        }

        private static Site FindSite(ServerManager manager, string siteId)
        {
            long? id = SiteNumber(siteId);
            return manager.Sites.FirstOrDefault(s => s.Id == id);
        }

        private static Site GetSite(ServerManager manager, string siteId)
        {
            Site site = FindSite(manager, siteId);
            if (site == null)
                throw new WebSiteNotFoundException(siteId);
            return site;
        }

        private static byte[] Hash(string thumbPrint)
        {
            string hex = thumbPrint.Replace(" ", "");
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
