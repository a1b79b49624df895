/*
 * Provides a base page that sends unauthenticated visitors to the login page, applies a fixed
 * theme, and turns the result of a licence check into a display message. OnPreInit runs before
 * OnInit in the ASP.NET page lifecycle, so the theme is set before the session and referrer gate
 * is checked. ValidatingLicense is static and reads no page state. It asks the event analyzer
 * returned by RemotingClient for a ServiceCodes value and a dictionary of details. It then maps
 * that code to a validity flag, a trial flag and an HTML-bearing message through one long if/else
 * chain.
 */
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
    /// <summary>
    /// Pages that derive from this class inherit both the login redirect and the Default theme
    /// without any code of their own.
    /// </summary>
    public class BasePage : Page
    {
        /// <summary>
        /// The NoInlining attribute applies to OnInit below and keeps it as a distinct stack frame
        /// around the entry and exit tracing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        protected override void OnInit(EventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // Both conditions must hold to stay on the page, so a signed-in user who opens the URL
            // from a bookmark or types it in, and so sends no Referer header, is still sent to
            // login.
            if (Session[@"LoginDomainUserName"] == null || null == Request.UrlReferrer)
            {
                // The requested path and query, for example /reports.aspx?id=7, are kept in
                // session under JourneyPage before leaving the page.
                Session[@"JourneyPage"] = Request.Url.PathAndQuery;
                // The single-argument Redirect ends the response by aborting the thread, so on
                // this path base.OnInit and the exit trace below do not run.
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

            // Theme may only be assigned during PreInit; setting it in OnInit or later throws
            // InvalidOperationException, which is why it lives in this override.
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

            // Both out parameters are given defaults up front because C# requires them to be
            // assigned on every path, including a code that matches no branch.
            isTrialLicense = false;
            // The check itself happens in the event analyzer reached through RemotingClient; this
            // method only interprets the code and details it returns.
            IEventAnalyzerInterface iMgr = RemotingClient.GetInstance().GetEventAnalyzer();
            bool isValidLicense = false;
            message = string.Empty;

            Dictionary<string, string> result = new Dictionary<string, string>();
            // Several branches below index result by a fixed key, such as WrongProductPrefix,
            // ExpiredTime or OverTime. If CheckLicense returns that code without filling the key,
            // the Dictionary indexer throws KeyNotFoundException.
            ServiceCodes code = iMgr.CheckLicense(out result);

            // CheckLicense answers TrialLicense when no licence file exists and InvalidLicense for a
            // file that fails its check.
            if (code.Equals(ServiceCodes.TrialLicense))
            {
                message = "No license file found. Please contact ALA Software Help at support@product-vendor.example for license information";

                isValidLicense = false;
            }

            else if (code.Equals(ServiceCodes.Basic_Success) || code.Equals(ServiceCodes.AccGde_Success))
            {
                // The {0} and {1} placeholders are returned as written; nothing in this method
                // formats them.
                message = "Your evaluation license for ALA Account Lockout Analyzer will expire in {0} {1}. ";

                isTrialLicense = true;
                isValidLicense = false;
            }

            else if (code.Equals(ServiceCodes.InvalidLicense))
            {
                message = "ALA Lockout License File is not valid, please contact ALA Software Help to get a valid license. E-mail support@product-vendor.example";


                isValidLicense = true;
            }
            else if (code.Equals(ServiceCodes.LicFile_WrongProductPrefix))
            {

                string messageLabel = "ALA Analyzer License File has incorrect product prefix, please contact";
                string text1 = messageLabel + result["WrongProductPrefix"];
                message = text1 + "ALA Software Help to get a valid license. E-mail support@product-vendor.example";


                isValidLicense = true;
            }
            else if (code.Equals(ServiceCodes.LicFile_WrongCheckSum))
            {
                isValidLicense = true;

                string messageLabel = "ALA Account Lockout Analyzer license file is invalid, please contact";
                string text1 = messageLabel + result["WrongCheckSum"];
                message = text1 + "ALA Software Help to get a valid license. E-mail support@product-vendor.example";

            }
            else if (code.Equals(ServiceCodes.Expired))
            {
                string messageLabel = "Your evaluation license for ALA Account Lockout Analyzer is expired. ";
                string text1 = messageLabel + result["ExpiredTime"];
                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information.";

                isValidLicense = true;
            }
            else if (code.Equals(ServiceCodes.TrialPeriod_Success))
            {
                isTrialLicense = true;

                message = "Your evaluation license for ALA Account Lockout Analyzer will expire in {0} {1}. ";

                isValidLicense = true;
            }

            else if (code.Equals(ServiceCodes.ERP_AccGde_Success))
            {
                isValidLicense = true;
                message = string.Empty;
            }

            else if (code.Equals(ServiceCodes.ERP_DmaAdv_Success))
            {
                isValidLicense = false;


                // The detail text the service stores under the code's own name is appended after
                // "as ", giving a sentence that explains why the evaluation licence is invalid.
                string messageLabel = "Your ALA Account Lockout Analyzer evaluation license is invalid, as ";

                string text1 = messageLabel + result["ERP_DmaAdv_Success"];

                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information";
            }
            else if (code.Equals(ServiceCodes.ERP_LicEvl_Success))
            {
                isValidLicense = false;

                string messageLabel = "Your ALA Account Lockout Analyzer evaluation license is invalid, as ";

                string text1 = messageLabel + result["ERP_LicEvl_Success"];

                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information";
            }
            else if (code.Equals(ServiceCodes.Standard_Success))
            {
                isValidLicense = false;


                string messageLabel1 = "Your evaluation license for ALA Account Lockout Analyzer is";
                string messageLabel2 = "supported for up to ";
                string messageLabel3 = " accounts.";

                // messageLabel1 has no trailing space, so the explicit " " joins the parts. With
                // OverTime holding 25, the text ends with "supported for up to 25 accounts."
                // before the contact sentence is added.
                string text1 = messageLabel1 + " "+ messageLabel2 + result["OverTime"] + messageLabel3;

                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information";
            }
            else if (code.Equals(ServiceCodes.SA_Success))
            {
                
                // This and the OU, group, user, Apcon and AC_Norm success codes return true with
                // an empty message, so no tagline is added for them at the end.
                isValidLicense = true;
                
                message = String.Empty;
            }
            else if (code.Equals(ServiceCodes.OU_Success))
            {
                
                isValidLicense = true;
                message = String.Empty;
            }

            else if (code.Equals(ServiceCodes.Grp_Success))
            {
                isValidLicense = true;
                message = String.Empty;
            }
            else if (code.Equals(ServiceCodes.Usr_Success))
            {
                isValidLicense = true;
                message = String.Empty;
            }

            else if (code.Equals(ServiceCodes.Apcon_Success))
            {

                isValidLicense = true;
                message = String.Empty;
            }
            else if (code.Equals(ServiceCodes.AC_Norm_Success))
            {
                isValidLicense = true;
                message = String.Empty;
            }

            else if (code.Equals(ServiceCodes.AC_Norm_Eval))
            {
                isValidLicense = false;
             

                string messageLabel = "Your ALA Account Lockout Analyzer evaluation license is";

                string text1 = messageLabel + result["AccountLockOver"];

                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information";

            }

            else if (code.Equals(ServiceCodes.Gov_OU_EVAl_Success))
            {
                isValidLicense = false;

                // Unlike the other limit messages, this one and the next two use counts fixed in
                // the string rather than a value taken from result.
                message = "Your evaluation license for ALA Account Lockout Analyzer is supported for up to 1 accounts.  Please contact ALA Software Help at support@product-vendor.example for license information";
            }

            else if (code.Equals(ServiceCodes.Gov_Group_EVAl_Success))
            {
                isValidLicense = false;

                message = "Your evaluation license for ALA Account Lockout Analyzer is supported for up to 55 accounts. Please contact ALA Software Help at support@product-vendor.example for license information";
            }
            else if (code.Equals(ServiceCodes.Gov_User_EVAl_Success))
            {
                isValidLicense = false;

                message = "Your evaluation license for ALA Account Lockout Analyzer is supported for up to 85 accounts. Please contact ALA Software Help at support@product-vendor.example for license information";
            }

            else if (code.Equals(ServiceCodes.ERP_Gov_AdHoc_DmaAdv_Eval))
            {
                isValidLicense = false;

                string messageLabel = "Your ALA Account Lockout Analyzer evaluation license is invalid, as ";

                string text1 = messageLabel + result["ERP_Gov_AdHoc_DmaAdv_Eval"];

                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information";
            }
            else if (code.Equals(ServiceCodes.ERP_Gov_AdHoc_LicEvl_Success))
            {
                isValidLicense = false;

                string messageLabel = "Your ALA Account Lockout Analyzer evaluation license is invalid, as ";

                string text1 = messageLabel + result["ERP_Gov_AdHoc_LicEvl_Success"];

                message = text1 + " Please contact ALA Software Help at support@product-vendor.example for license information";
            }
            else if (Constants.LstValidLicenseServiceCodes.Contains(code))
            {
                isValidLicense = true;
            }


            // The tagline is added only when some branch set a message, so silent success codes
            // stay empty. The result contains HTML markup and is meant to be rendered into a page
            // rather than shown as plain text.
            if (!string.IsNullOrEmpty(message))
            {
                message = message + "<br /><br /><span style='text-align: left;font-size: 16px; color: Black;'><b> Thank you for your interest in ALA Account Lockout Analyzer.  This product is highly effective in providing guidance to networking administrators in identifying the true source and logical cause of account lockout calls. </b></span>";
            }

            if (Constants.IsDebugEnabled)
            {
                // The returned flag is passed to the exit trace so the log records the outcome of
                // the check.
                Tracer.LogExit(isValidLicense);
            }

            return isValidLicense;
        }
    }
}
