using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElreVan.Utilities;
using GalneTro;
using ElreVanAccountLockoutAnalyzerInterface;

namespace LanreVik
{
    public class BasePage : Page
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        protected override void OnInit(EventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            if (Session[@"LoginDomainUserName"] == null || null == Request.UrlReferrer)
            {
                Session[@"JourneyPage"] = Request.Url.PathAndQuery;
                Response.Redirect(@"~/login.aspx");
            }

            base.OnInit(e);
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        protected override void OnPreInit(EventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            Theme = @"Default";
            base.OnPreInit(e);
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static bool ValidatingLicense(out string message, out bool isTrialLicense)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            isTrialLicense = false;
            IEventAnalyzerInterface iMgr = RemotingClient.GetInstance().GetEventAnalyzer();
            bool isValidLicense = false;
            message = string.Empty;

            Dictionary<string, string> result = new Dictionary<string, string>();
            ServiceCodes code = iMgr.CheckLicense(out result);

            // CheckLicense answers TrialLicense when no licence file exists, InvalidLicense for a
            // file that fails its check, and a product/support state otherwise.
            if (code.Equals(ServiceCodes.TrialLicense))
            {
                message = "No license file found. Please contact ALA Software Help at support@product-vendor.example for license information";

                isTrialLicense = true;
                isValidLicense = true;
            }
            else if (code.Equals(ServiceCodes.InvalidLicense))
            {
                message = "ALA Lockout License File is not valid, please contact ALA Software Help to get a valid license. E-mail support@product-vendor.example";
            }
            else if (Constants.LstValidLicenseServiceCodes.Contains(code))
            {
                isValidLicense = true;
            }
            else
            {
                string messageLabel = "Your license for ALA Account Lockout Analyzer is expired. ";
                message = messageLabel + " Please contact ALA Software Help at support@product-vendor.example for license information.";
            }


            if (!string.IsNullOrEmpty(message))
            {
                message = message + "<br /><br /><span style='text-align: left;font-size: 16px; color: Black;'><b> Thank you for your interest in ALA Account Lockout Analyzer.  This product is highly effective in providing guidance to networking administrators in identifying the true source and logical cause of account lockout calls. </b></span>";
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit(isValidLicense);
            }

            return isValidLicense;
        }
    }
}
