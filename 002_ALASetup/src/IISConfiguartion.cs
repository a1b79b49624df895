/*
 * Hosts the page where the user picks IIS hosting as a virtual directory or a whole site, and can
 * turn on SSL with a port and a certificate. The two radio buttons swap which of two embedded
 * input controls is shown. The SSL checkbox enables the port box and the certificate button, and
 * the certificate dialog stores a thumbprint in a field. GetAllDetails reads whichever controls
 * match the current choices into one IISConfigurationDetails object, so it should be called once
 * the user has finished with the page.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using WebSiteConfig;
using ElreVan.Utilities;
using GalneTro;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ALASetup {
    public partial class IISConfiguartion : UserControl {

        /// <summary>
        /// Set only by the certificate dialog and null until one is chosen; it is copied into the
        /// result only when SSL is checked.
        /// </summary>
        private string sslCertificateThumbPrint;

        private string path;

        private string registryPath;

        public string Path

        {

            get { return path; }

            set { path = value; }

        }



        public string RegistryPath

        {

            get { return registryPath; }

            set { registryPath = value; }

        }



        public IISConfiguartion()
        {
            InitializeComponent();
        }

        private void IISConfiguartion_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace();

            // Starts in virtual directory mode with SSL off, which is the same state the SSL
            // handler sets when the box is unchecked.
            rdBtnVirtualDirectory.Checked = true;
            cbEnableSSL.Checked = false;
            btnSelectSSLCertificate.Enabled = false;
            tbSSLPort.Enabled = false;
            virtualDirInfoFetch1.Visible = true;
            webSiteInfoFetch1.Visible = false;

            int? IISVersion = WebConfigIIS.GetIISVersion();
            // A null version skips this branch just as a supported one does; only a known version
            // below 6 enters it.
            if (IISVersion.HasValue && IISVersion.Value < 6)
            {
                rdBtnWebSite.Checked = false;
                rdBtnWebSite.Enabled = false;
                webSiteInfoFetch1.Visible = false;
            }

            Tracer.LogExit();
        }

        private void rdBtnVirtualDirectory_CheckedChanged(object sender, EventArgs e)
        {
            Tracer.LogEntrace();

            // CheckedChanged fires both for the button being checked and for the one being
            // cleared, so each handler acts only when its own button is checked.
            if (rdBtnVirtualDirectory.Checked)
            {
                virtualDirInfoFetch1.Visible = true;
                webSiteInfoFetch1.Visible = false;
                virtualDirInfoFetch1.Dock = DockStyle.Fill;
            }

            Tracer.LogExit();
        }

        private void rdBtnWebSite_CheckedChanged(object sender, EventArgs e)
        {
            Tracer.LogEntrace();

            if (rdBtnWebSite.Checked)
            {
                webSiteInfoFetch1.Visible = true;
                virtualDirInfoFetch1.Visible = false;
                webSiteInfoFetch1.Dock = DockStyle.Fill;
            }

            Tracer.LogExit();
        }

        public IISConfigurationDetails GetAllDetails()
        {
            Tracer.LogEntrace();

            IISConfigurationDetails objIISConfigurationDetails = new IISConfigurationDetails();
            // SSL fields are filled only when the box is checked, and the port text is passed on
            // as typed, with no validation here.
            objIISConfigurationDetails.IsSSLEnabled = false;
            if (cbEnableSSL.Checked)
            {
                objIISConfigurationDetails.IsSSLEnabled = true;
                objIISConfigurationDetails.thumbPrint = sslCertificateThumbPrint;
                objIISConfigurationDetails.SSLPort = tbSSLPort.Text;
            }
            // Only the fields of the selected mode are set, so for a virtual directory the site
            // name, port, IP and header stay at their defaults.
            if (rdBtnVirtualDirectory.Checked)
            {
                objIISConfigurationDetails.IsVirtualDirectory = true;
                objIISConfigurationDetails.websiteIdentifier = virtualDirInfoFetch1.GetWebSiteIdentifier();
                objIISConfigurationDetails.alias = virtualDirInfoFetch1.GetAlias();
            }
            else
            {
                objIISConfigurationDetails.IsVirtualDirectory = false;
                objIISConfigurationDetails.websitename = webSiteInfoFetch1.GetServerComment();
                objIISConfigurationDetails.port = webSiteInfoFetch1.GetPort();
                objIISConfigurationDetails.IPaddress = webSiteInfoFetch1.GetIP();
                objIISConfigurationDetails.hostHeader = webSiteInfoFetch1.GetHeader();
            }
            Tracer.LogExit();
            return objIISConfigurationDetails;
        }

        private void btnSelectSSLCertificate_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();

            SSLCertificateListForm objSSLCertificateListForm = new SSLCertificateListForm();
            objSSLCertificateListForm.ShowDialog();
            // Whatever value the form holds after the modal dialog closes replaces any earlier
            // thumbprint.
            sslCertificateThumbPrint = objSSLCertificateListForm.selectedCertificateThumbPrint;
            objSSLCertificateListForm.Dispose();

            Tracer.LogExit();
        }

        private void cbEnableSSL_CheckedChanged(object sender, EventArgs e)
        {
            Tracer.LogEntrace();

            if (cbEnableSSL.Checked)
            {
                btnSelectSSLCertificate.Enabled = true;
                tbSSLPort.Enabled = true;
            }
            else
            {
                btnSelectSSLCertificate.Enabled = false;
                tbSSLPort.Enabled = false;
            }

            Tracer.LogExit();
        }



    }
}
