/*
 * The wizard's audit policy page: shows how the Default Domain Policy audits account logons,
 * logons and account management, as read by ALASetupForm.CheckForGPOSettings. The install sets
 * what lockout analysis needs (GPO.UpdateGPoSettings); nothing is read back from this page.
 */
using System.Windows.Forms;

namespace ALASetup
{
    public partial class GPOSettings : UserControl
    {
        public GPOSettings()
        {
            InitializeComponent();
            lbInfo.Text = Common.GPOSettings_Info;
        }

        public string AccountLogonEvents
        {
            get { return tbAccountLogonEvents.Text; }
            set { tbAccountLogonEvents.Text = value; }
        }

        public string LogonEvents
        {
            get { return tbLogonEvents.Text; }
            set { tbLogonEvents.Text = value; }
        }

        public string AccountmanagementEvents
        {
            get { return tbAccountManagementEvents.Text; }
            set { tbAccountManagementEvents.Text = value; }
        }
    }
}
