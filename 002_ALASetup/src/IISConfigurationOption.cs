/*
 * The wizard's IIS page: host the web client as a virtual directory under an existing site, or
 * as a new site of its own (IIS 6 or later). The next page asks for the chosen host's details.
 */
using System;
using System.Windows.Forms;
using ElreVan.Utilities;
using WebSiteConfig;

namespace ALASetup
{
    public partial class IISConfigurationOption : UserControl
    {
        public IISConfigurationOption()
        {
            InitializeComponent();
        }

        public HostMethod GetHostMethod()
        {
            return rdBtnVirtualDirectory.Checked ? HostMethod.virtualdirectory : HostMethod.website;
        }

        private void IISConfigurationOption_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            rdBtnVirtualDirectory.Checked = true;
            // Before IIS 6 a server has one web site, so only a virtual directory can be made.
            int? iisVersion = WebConfigIIS.GetIISVersion();
            rdBtnWebSite.Enabled = !(iisVersion.HasValue && iisVersion.Value < 6);
            Tracer.LogExit(iisVersion);
        }
    }
}
