/*
 * Collects where the web client will be hosted. On load it fills a drop-down with the IIS web
 * sites, preselects the default one and proposes the service name as the virtual directory name.
 * The SSL checkbox handler lets the port box and certificate button be used only when the chosen
 * site already has SSL enabled. Validate checks the name, then the port and certificate, and
 * GetIISConfigDetails packs the selections into one object, so callers should validate before
 * reading it.
 */
using System;
using System.Windows.Forms;
using WebSiteConfig;
using ElreVan.Utilities;
using System.Collections.Generic;

namespace ALASetup
{
    public partial class VirtualDirInfoFetch : UserControl
    {
        /// <summary>
        /// Set by the certificate dialog and passed on unchanged by GetIISConfigDetails.
        /// </summary>
        string sslCertificateThumbPrint = string.Empty;

        public VirtualDirInfoFetch()
        {
            Tracer.LogEntrace();
            InitializeComponent();
            // The SSL controls start disabled and are switched on only by
            // cbEnableSSL_CheckedChanged, so the port and certificate can't be edited before the
            // site's SSL state has been checked.
            cbEnableSSL.Checked = false;
            btnSelectSSLCertificate.Enabled = false;
            tbSSLPort.Enabled = false;
            cmbWebsites.DropDownStyle = ComboBoxStyle.DropDownList;
            Tracer.LogExit();
        }

        public string GetWebSiteIdentifier()
        {
            Tracer.LogEntrace();
            string websiteIdentifier = string.Empty;
            try
            {
                // When nothing is selected, the cast yields null and .Tag throws; the empty catch
                // turns that into an empty identifier instead of an error.
                websiteIdentifier = ((ListBoxItemWithTag)cmbWebsites.SelectedItem).Tag.ToString();
            }
            catch { }
            Tracer.LogExit(websiteIdentifier);
            return websiteIdentifier;
        }

        public IISConfigurationDetails GetIISConfigDetails()
        {
            Tracer.LogEntrace();
            IISConfigurationDetails iisConfigDetails = new IISConfigurationDetails();
            iisConfigDetails.IsSSLEnabled = cbEnableSSL.Checked;
            iisConfigDetails.thumbPrint = sslCertificateThumbPrint;
            iisConfigDetails.SSLPort = tbSSLPort.Text;
            iisConfigDetails.IsVirtualDirectory = true;
            iisConfigDetails.alias = tbAlias.Text;
            try
            {
                iisConfigDetails.websiteIdentifier = ((ListBoxItemWithTag)cmbWebsites.SelectedItem).Tag.ToString();
            }
            catch
            { }
            Tracer.LogExit(iisConfigDetails);
            return iisConfigDetails;
        }

        public bool Validate(out string errorMessage)
        {
            Tracer.LogEntrace();
            errorMessage = string.Empty;
            bool retValue = true;
            int sslPort;

             // The checks stop at the first failure, so only one message is returned. The SSL
             // checks run only when the name is filled in and not already taken on the selected
             // site.
             if (tbAlias.Text == string.Empty)
             {
                 errorMessage = "Virtual directory name can't be blank";
                 retValue = false;
             }
             else if (WebConfigIIS.IsVirtualDirectoryExist(GetWebSiteIdentifier(), tbAlias.Text))
             {
                 errorMessage = "Virtual directory already exist with this name";
                 retValue = false;
             }
             else if (cbEnableSSL.Checked)
                if (!int.TryParse(tbSSLPort.Text, out sslPort))
                {
                    errorMessage = "Port is not valid";
                    retValue = false;
                }
                else if (WebConfigIIS.IsPortInUse(sslPort, string.Empty))
                {
                    errorMessage = "Port is in use";
                    retValue = false;
                }
                else if (string.Empty == sslCertificateThumbPrint)
                {
                    errorMessage = "Ssl Certificate not specified";
                    retValue = false;
                }

            Tracer.LogExit(retValue);
            return retValue;
        }
        private int GetDefaultWebSiteIndexInList()
        {
            Tracer.LogEntrace();
            // -1 means the default site is not in the list, and the load handler then leaves the
            // selection untouched.
            int defaultIndex = -1;
            int iterator = 0;
            foreach (ListBoxItemWithTag listBox in cmbWebsites.Items)
            {
                if (listBox.Tag.ToString().CompareTo(WebSiteConfig.WebConfig.DefaultWebsiteSelector) == 0)
                {
                    defaultIndex = iterator;
                    break;
                }
                iterator++;
 
            }
            Tracer.LogExit(defaultIndex);
            return defaultIndex;
        }


        public string GetAlias()
        {
            Tracer.LogEntrace();
            string alias = string.Empty;
            alias = tbAlias.Text;
            Tracer.LogExit(alias);
            return alias;
        }

        /// <summary>
        /// Without IIS, the list stays empty and the name blank, so Validate reports a blank name
        /// unless one is typed.
        /// </summary>
        private void VirtualDirInfoFetch_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            if (WebConfigIIS.IsIISInstalled())
            {
                cmbWebsites.Items.Clear();
                cmbWebsites.Items.AddRange(ConfigUtility.GetWebSitesWithIdentifier().ToArray()); 
                
                int selectedIndex = GetDefaultWebSiteIndexInList();
                if (selectedIndex >= 0)
                    cmbWebsites.SelectedIndex = selectedIndex;
                tbAlias.Text = ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerServiceName;
            }
            else
            {
                Tracer.LogExit("IIS not installed");
                return;
            }
            Tracer.LogExit();
        }

        private void btnSelectSSLCertificate_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            SSLCertificateListForm sSLCertificateListForm = new SSLCertificateListForm();
            sSLCertificateListForm.ShowDialog();
            // Whatever the form holds after the modal dialog closes replaces any earlier choice.
            sslCertificateThumbPrint = sSLCertificateListForm.selectedCertificateThumbPrint;
            Tracer.LogExit(sslCertificateThumbPrint);
        }

        private void cbEnableSSL_CheckedChanged(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            // Setting Checked back to false below raises this handler again, which takes the else
            // branch and keeps the port box and button disabled.
            if (cbEnableSSL.Checked)
                if (WebConfigIIS.IsSSLEnabled(GetWebSiteIdentifier()))
                {
                    btnSelectSSLCertificate.Enabled = true;
                    tbSSLPort.Enabled = true;
                }
                else
                {
                    MessageBox.Show("Master website is not SSL enabled \r\n Enable 'Require SSL' in master website and try again", "Actions required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    cbEnableSSL.Checked = false;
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
