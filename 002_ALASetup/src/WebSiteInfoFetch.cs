/*
 * The wizard's web site page: the new IIS site's name, port, IP address and host header, and
 * optional SSL with its port and certificate. Validate checks them (and that the ports are free)
 * before GetIISConfigDetails packs them for the install.
 */
using System;
using System.Windows.Forms;
using ElreVan.Utilities;
using WebSiteConfig;

namespace ALASetup
{
    public partial class WebSiteInfoFetch : UserControl
    {
        /// <summary>Shown in the IP box for a site bound to every address of the machine.</summary>
        private const string allUnassigned = "(All Unassigned)";

        /// <summary>Set by the certificate dialog.</summary>
        string sslCertificateThumbPrint = string.Empty;

        public WebSiteInfoFetch()
        {
            Tracer.LogEntrace();
            InitializeComponent();
            cmbIPAddress.Items.Add(allUnassigned);
            cmbIPAddress.SelectedIndex = 0;
            cbEnableSSL.Checked = false;
            btnSelectSSLCertificate.Enabled = false;
            tbSSLPort.Enabled = false;
            Tracer.LogExit();
        }

        public string GetServerComment()
        {
            return tbSiteName.Text.Trim();
        }

        public string GetPort()
        {
            return tbPort.Text.Trim();
        }

        /// <summary>Empty for all unassigned addresses.</summary>
        public string GetIP()
        {
            string ip = cmbIPAddress.Text.Trim();
            return ip == allUnassigned ? string.Empty : ip;
        }

        public string GetHeader()
        {
            return tbHostHeader.Text.Trim();
        }

        public IISConfigurationDetails GetIISConfigDetails()
        {
            Tracer.LogEntrace();
            IISConfigurationDetails iisConfigDetails = new IISConfigurationDetails();
            iisConfigDetails.IsVirtualDirectory = false;
            iisConfigDetails.websitename = GetServerComment();
            iisConfigDetails.port = GetPort();
            iisConfigDetails.IPaddress = GetIP();
            iisConfigDetails.hostHeader = GetHeader();
            iisConfigDetails.IsSSLEnabled = cbEnableSSL.Checked;
            iisConfigDetails.thumbPrint = sslCertificateThumbPrint;
            iisConfigDetails.SSLPort = tbSSLPort.Text.Trim();
            Tracer.LogExit(iisConfigDetails);
            return iisConfigDetails;
        }

        /// <summary>Stops at the first problem and returns its message.</summary>
        public bool Validate(out string errorMessage)
        {
            Tracer.LogEntrace();
            errorMessage = string.Empty;
            int port, sslPort;
            if (GetServerComment() == string.Empty)
                errorMessage = "Web site name can't be blank";
            else if (!int.TryParse(GetPort(), out port) || port < 1 || port > 65535)
                errorMessage = "Port must be a number from 1 to 65535";
            else if (WebConfigIIS.IsPortInUse(port, GetIP()))
                errorMessage = "Port is in use";
            else if (cbEnableSSL.Checked)
            {
                if (!int.TryParse(tbSSLPort.Text.Trim(), out sslPort) || sslPort < 1 || sslPort > 65535 || sslPort == port)
                    errorMessage = "SSL port must be a number from 1 to 65535, other than the port";
                else if (WebConfigIIS.IsPortInUse(sslPort, GetIP()))
                    errorMessage = "SSL port is in use";
                else if (string.Empty == sslCertificateThumbPrint)
                    errorMessage = "Ssl Certificate not specified";
            }
            bool retValue = errorMessage == string.Empty;
            Tracer.LogExit(retValue);
            return retValue;
        }

        private void btnSelectSSLCertificate_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            SSLCertificateListForm sSLCertificateListForm = new SSLCertificateListForm();
            sSLCertificateListForm.ShowDialog();
            sslCertificateThumbPrint = sSLCertificateListForm.selectedCertificateThumbPrint;
            Tracer.LogExit(sslCertificateThumbPrint);
        }

        private void cbEnableSSL_CheckedChanged(object sender, EventArgs e)
        {
            btnSelectSSLCertificate.Enabled = cbEnableSSL.Checked;
            tbSSLPort.Enabled = cbEnableSSL.Checked;
        }
    }
}
