/*
 * Supplies data for the setup's web configuration screens. ConfigUtility turns the web server's
 * site list from WebConfigIIS into ListBoxItemWithTag entries, each showing one text and carrying
 * another as its tag. IISConfigurationDetails holds the chosen web settings, and its factory fills
 * the defaults: no SSL, a virtual directory under site "/w3svc/1", and the first alias not already
 * used there.
 */
using System.Collections.Generic;
using ElreVan.Utilities;
using GalneTro;
using WebSiteConfig;

namespace ALASetup
{
   /// <summary>
   /// Pairs a shown text with any object, so a list box can display one value while the caller
   /// reads the other back from Tag.
   /// </summary>
   public class ListBoxItemWithTag
    {
        public ListBoxItemWithTag(string displayName, object tag)
        {
            DisplayName = displayName;
            Tag = tag;
        }

        public object Tag { get; set; }

        public string DisplayName { get; set; }

        //ToString method is override for the display to pull
        public override string ToString()
        {
            return this.DisplayName;
        }
    }

    public class ConfigUtility
    {
        /// <summary>
        /// Builds one item per pair from WebConfigIIS, in the order it returns them: the pair's
        /// value becomes the display name and its key becomes the tag. An empty result from
        /// WebConfigIIS gives an empty list.
        /// </summary>
        public static List<ListBoxItemWithTag> GetWebSitesWithIdentifier()
        {
            List<ListBoxItemWithTag> lstWebSites = new List<ListBoxItemWithTag>();

            foreach(KeyValuePair<string,string> keyValuePair in WebConfigIIS.GetWebSitesWithIdentifier())
            {
                lstWebSites.Add(new ListBoxItemWithTag(keyValuePair.Value, keyValuePair.Key));
            }

            return lstWebSites;
        }
    }

    public class IISConfigurationDetails
    {
       
        /// <summary>
        /// Public fields set by the factory below or by callers; the factory leaves websitename,
        /// port, IPaddress, hostHeader and SSLPort null.
        /// </summary>
        public bool IsVirtualDirectory;
        public string websiteIdentifier;
        public string alias;
        public string websitename;
        public string port;
        public string IPaddress;
        public string hostHeader;
        public bool IsSSLEnabled;
        public string thumbPrint;
        public string SSLPort;

        /// <summary>
        /// Create configuration with some default value
        /// </summary>
        public static IISConfigurationDetails GetDefaultIISConfigDetails()
        {
            Tracer.LogEntrace();

            IISConfigurationDetails iisConfigDetails = new IISConfigurationDetails();

            iisConfigDetails.IsSSLEnabled = false;
            iisConfigDetails.IsVirtualDirectory = true;
            iisConfigDetails.thumbPrint = string.Empty;

            iisConfigDetails.websiteIdentifier = "/w3svc/1";

            //create default application name
            bool status = false;
            string appName = "AccountLockoutAnalyzer";
            int no = 1;
            // Tries names until WebConfigIIS reports one free under "/w3svc/1", the same site set
            // as websiteIdentifier. The counter is appended to the current name, not the base, so
            // candidates grow cumulatively: AccountLockoutAnalyzer, AccountLockoutAnalyzer1,
            // AccountLockoutAnalyzer12, AccountLockoutAnalyzer123.
            while (status == false)
            {
                if (WebConfigIIS.IsVirtualDirectoryExist("/w3svc/1", appName) == false)
                {
                    iisConfigDetails.alias = appName;
                    status = true;
                    
                }
                else
                {
                    appName = appName + no;
                    no++;
                    status = false;
                }
            }

            Tracer.LogExit(iisConfigDetails);

            return iisConfigDetails;
        }
    }
}
