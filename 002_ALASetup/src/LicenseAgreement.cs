/*
 * The wizard's first page: the end-user licence agreement, shown read-only. The form's Agree
 * button accepts it; nothing is read back from this page.
 */
using System.Windows.Forms;

namespace ALASetup
{
    public partial class LicenseAgreement : UserControl
    {
        /// <summary>
        /// The sections are literal pieces joined by + into one compile-time constant. Each "\n\n"
        /// leaves a blank line between sections in the text box. Editing this changes the terms the
        /// user accepts with Agree.
        /// </summary>
        private const string agreementText =
            "END-USER LICENSE AGREEMENT\n\n" +
            "ElreVan Account Lockout Tool V2.0\n\n" +
            "This agreement is between you and ElreVan Technologies. By clicking Agree you accept it; " +
            "if you do not accept it, click Cancel and do not install the product.\n\n" +
            "1. Grant. You may install and use the product on computers of your organisation to analyse " +
            "account lockouts in the domains you administer.\n\n" +
            "2. Trial and licence. Without a licence key the product runs as a trial, limited as the " +
            "product shows. Continued use after the trial needs a licence key from ElreVan Technologies.\n\n" +
            "3. Restrictions. You may not reverse engineer, decompile or disassemble the product, remove " +
            "its licence checks, or rent, lend or resell it.\n\n" +
            "4. No warranty. The product is provided \"as is\", without warranty of any kind. ElreVan " +
            "Technologies is not liable for any damage arising from its use, to the extent the law allows.\n\n" +
            "5. Termination. This agreement ends if you break its terms; you must then remove the product.";

        public LicenseAgreement()
        {
            // InitializeComponent creates lbInfo and rtbLicense, so it must run before the two
            // assignments below or they would throw NullReferenceException.
            InitializeComponent();
            lbInfo.Text = Common.installation_Info;
            // This replaces the empty Text the designer sets. The text must be in place before the
            // page is shown.
            rtbLicense.Text = agreementText;
        }
    }
}
