// Stand-in for Microsoft.Web.Administration (IIS 7+ configuration API): ServerManager and the
// sites, bindings, applications and virtual directories under it. IIS keeps them in
// applicationHost.config; here they live in applicationHost.config (same element layout) in the
// folder that the environment variable IIS_STANDIN_DIR names, by default
// <CommonApplicationData>/IIS. Changes stay in memory until CommitChanges writes the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        public const string FolderSetting = "IIS_STANDIN_DIR";
        private readonly string file;
        private readonly XDocument document;

        public ServerManager()
        {
            string folder = Environment.GetEnvironmentVariable(FolderSetting);
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IIS");
            file = Path.Combine(folder, "applicationHost.config");
            document = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("configuration"));
            XElement host = Child(document.Root, "system.applicationHost");
            Sites = new SiteCollection(Child(host, "sites"));
        }

        public SiteCollection Sites { get; }

        public void CommitChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            document.Save(file);
        }

        public void Dispose() { }

        internal static XElement Child(XElement parent, string name)
        {
            XElement child = parent.Element(name);
            if (child == null)
                parent.Add(child = new XElement(name));
            return child;
        }
    }

    /// <summary>Elements of one kind under a parent element, each wrapped as T.</summary>
    public abstract class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
    {
        protected readonly XElement parent;
        private readonly string elementName;
        private readonly Func<XElement, T> wrap;

        internal ConfigurationElementCollectionBase(XElement parent, string elementName, Func<XElement, T> wrap)
        {
            this.parent = parent;
            this.elementName = elementName;
            this.wrap = wrap;
        }

        public void Remove(T element) => element.Element.Remove();

        protected T Find(string attribute, string value) =>
            this.FirstOrDefault(e => string.Equals((string)e.Element.Attribute(attribute), value, StringComparison.OrdinalIgnoreCase));

        protected T AddElement(XElement element)
        {
            parent.Add(element);
            return wrap(element);
        }

        public IEnumerator<T> GetEnumerator() => parent.Elements(elementName).Select(wrap).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ConfigurationElement
    {
        internal readonly XElement Element;
        internal ConfigurationElement(XElement element) { Element = element; }
        protected string Get(string name) => (string)Element.Attribute(name) ?? "";
    }

    public sealed class SiteCollection : ConfigurationElementCollectionBase<Site>
    {
        internal SiteCollection(XElement sites) : base(sites, "site", e => new Site(e)) { }

        /// <summary>A new site with the next free id, one binding and a root application at physicalPath.</summary>
        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            long id = this.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;
            // Sites are added here even when the name or id is already taken, unlike
            // Microsoft.Web.Administration, which throws on a duplicate collection entry because
            // name and id are unique keys of the site collection.
            Site site = AddElement(new XElement("site", new XAttribute("name", name), new XAttribute("id", id)));
            site.Applications.Add("/", physicalPath);
            site.Bindings.Add(bindingInformation, bindingProtocol);
            return site;
        }
    }

    public sealed class Site : ConfigurationElement
    {
        internal Site(XElement e) : base(e) { }
        public long Id => long.Parse(Get("id"));
        public string Name => Get("name");
        public ApplicationCollection Applications => new ApplicationCollection(Element);
        public BindingCollection Bindings => new BindingCollection(ServerManager.Child(Element, "bindings"));
    }

    public sealed class ApplicationCollection : ConfigurationElementCollectionBase<Application>
    {
        internal ApplicationCollection(XElement site) : base(site, "application", e => new Application(e)) { }

        public Application this[string path] => Find("path", path);

        /// <summary>A new application at path whose root virtual directory maps to physicalPath.</summary>
        public Application Add(string path, string physicalPath)
        {
            return AddElement(new XElement("application", new XAttribute("path", path),
                new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath))));
        }
    }

    public sealed class Application : ConfigurationElement
    {
        internal Application(XElement e) : base(e) { }
        public string Path => Get("path");
        public VirtualDirectoryCollection VirtualDirectories => new VirtualDirectoryCollection(Element);
    }

    public sealed class VirtualDirectoryCollection : ConfigurationElementCollectionBase<VirtualDirectory>
    {
        internal VirtualDirectoryCollection(XElement application) : base(application, "virtualDirectory", e => new VirtualDirectory(e)) { }
        public VirtualDirectory this[string path] => Find("path", path);
    }

    public sealed class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(XElement e) : base(e) { }
        public string PhysicalPath => Get("physicalPath");
    }

    public sealed class BindingCollection : ConfigurationElementCollectionBase<Binding>
    {
        internal BindingCollection(XElement bindings) : base(bindings, "binding", e => new Binding(e)) { }

        public Binding Add(string bindingInformation, string bindingProtocol)
        {
            return AddElement(new XElement("binding", new XAttribute("protocol", bindingProtocol),
                new XAttribute("bindingInformation", bindingInformation)));
        }

        /// <summary>An https binding that serves the certificate with this hash from the named store.</summary>
        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            Binding binding = Add(bindingInformation, "https");
            // The certificate hash is only written as hex text on the binding element, so no
            // certificate is bound to the port, unlike IIS, which registers the hash with HTTP.sys
            // for that address and port.
            binding.Element.Add(new XAttribute("certificateHash", BitConverter.ToString(certificateHash).Replace("-", "")),
                new XAttribute("certificateStoreName", certificateStoreName));
            return binding;
        }
    }

    public sealed class Binding : ConfigurationElement
    {
        internal Binding(XElement e) : base(e) { }
        public string Protocol => Get("protocol");
        /// <summary>"ip:port:host", with * for every address.</summary>
        public string BindingInformation => Get("bindingInformation");
    }
}
