/*
 * Lists the certificates of the local machine's personal store (LocalMachine\My) for the site's
 * SSL binding. OK keeps the chosen certificate's thumbprint in selectedCertificateThumbPrint;
 * Cancel, or OK with nothing chosen, leaves it empty.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ElreVan.Utilities;

namespace ALASetup
{
    public partial class SSLCertificateListForm : Form
    {
        /// <summary>
        /// Only btnOk_Click sets a thumbprint here, taken from the chosen item's Tag. It starts
        /// empty, so closing the window any other way also returns an empty string.
        /// </summary>
        public string selectedCertificateThumbPrint = string.Empty;

        public SSLCertificateListForm()
        {
            InitializeComponent();
        }

        private void SSLCertificateListForm_Load(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                // OpenExistingOnly makes Open throw instead of creating a missing store. The catch
                // below then warns the user, and the list stays empty.
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                foreach (X509Certificate2 certificate in store.Certificates)
                {
                    // The first column is the subject's simple name. The second passes true, which
                    // gives the issuer's simple name.
                    ListViewItem item = new ListViewItem(certificate.GetNameInfo(X509NameType.SimpleName, false));
                    item.SubItems.Add(certificate.GetNameInfo(X509NameType.SimpleName, true));
                    item.SubItems.Add(certificate.NotAfter.ToShortDateString());
                    // The thumbprint rides on the item so OK can return it without keeping the
                    // certificate.
                    item.Tag = certificate.Thumbprint;
                    lvCertificates.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                MessageBox.Show(ex.Message, "Certificates", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                store.Close();
            }
            // If enumeration failed partway, this count covers only the items added so far.
            Tracer.LogExit(lvCertificates.Items.Count);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so there is at most one selected item. With none selected, the
            // field keeps its current value.
            if (lvCertificates.SelectedItems.Count > 0)
                selectedCertificateThumbPrint = (string)lvCertificates.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing here makes Cancel return empty even if an earlier OK had stored a
            // thumbprint.
            selectedCertificateThumbPrint = string.Empty;
            DialogResult = DialogResult.Cancel;
        }
    }
}
