/*
 * The wizard's installation path page: the root folder the product is installed under (its
 * QUABERIO folder goes inside it), typed or browsed. IsValidDirectory accepts a full path whose
 * drive is ready and has room for the product.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ElreVan.Utilities;

namespace ALASetup
{
    public partial class InstallationPath : UserControl
    {
        /// <summary>Room the service, the site and the database need.</summary>
        private const long requiredFreeSpace = 100L * 1024 * 1024;

        public InstallationPath()
        {
            InitializeComponent();
        }

        public string InstallationRootPath
        {
            get { return tbInstallationPath.Text.Trim(); }
            set { tbInstallationPath.Text = value; }
        }

        /// <summary>True for a full path, without invalid characters, on a ready drive with enough free space.</summary>
        public bool IsValidDirectory()
        {
            Tracer.LogEntrace(InstallationRootPath);
            bool isValid = false;
            try
            {
                string path = InstallationRootPath;
                if (path.Length > 0 && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path))
                {
                    DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
                    isValid = drive.IsReady && drive.AvailableFreeSpace >= requiredFreeSpace;
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(isValid);
            return isValid;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Common.installationPath_Info;
                if (Directory.Exists(InstallationRootPath))
                    dialog.SelectedPath = InstallationRootPath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    InstallationRootPath = dialog.SelectedPath;
            }
        }
    }
}
