/*
 * Lazily computed process-wide settings that all start from the directory of the running assembly.
 * ExecutingPath is resolved once and then anchors both the debug XML path and the thread-count
 * config file. The debug switch is read once from that XML, or from a path set earlier through
 * SetWebServiceDebugInfoXmlFilePath; after the first read of IsDebugEnabled, changing the path has
 * no effect. The worker count falls back to 5 when loading or parsing fails. A fixed list of
 * license service codes marks the accepted license states, and UpgradeLicense is a plain property
 * bag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Reflection;

using ElreVan.Utilities;


namespace GalneTro
{
    public partial class Constants
    {
        /// <summary>
        /// Null means not yet computed; after the first read of ExecutingPath the cached directory
        /// is returned.
        /// </summary>
        static String executingPath = null;
        static String[] propertiestoLoad = null;
        /// <summary>
        /// Empty means use the default file next to the assembly; it is changed only by
        /// SetWebServiceDebugInfoXmlFilePath or the first read of DebugInfoXMLPath.
        /// </summary>
        static String webServiceDebugInfoXmlPath = String.Empty;

        public static String ExecutingPath
        {
            get
            {
              if (executingPath == null)
            executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
              return executingPath;
            }
        }

        /// <summary>Separates the fields of the object strings sent to the site, which splits them on ';'.</summary>
        public const string ClientSideFieldSeprators = ";";

        public static String[] PropertiesToLoad
        {
            get
            {
                if (propertiestoLoad == null)
                    propertiestoLoad = new string[5] { "name", "operatingsystem", "distinguishedname", "samaccountname", "displayName" };

                return propertiestoLoad;
            }
        }


        public static String DebugXMLName
        {
            get
            {
                return @"ClientWCFConnectionDebug.xml";
            }
        }

        public static String DebugInfoXMLPath
        {
            get
            {
                // A null or empty value, including one passed to
                // SetWebServiceDebugInfoXmlFilePath, falls back to the default; e.g. an assembly
                // in C:\Tool gives C:\Tool\ClientWCFConnectionDebug.xml.
                if (String.IsNullOrEmpty(webServiceDebugInfoXmlPath))
                    webServiceDebugInfoXmlPath = Path.Combine(ExecutingPath, DebugXMLName);

                return webServiceDebugInfoXmlPath;
            }
        }

        /// <summary>
        /// Null until the first read of IsDebugEnabled; after that the cached value is returned and
        /// the file is not read again.
        /// </summary>
        static Boolean? isDebugEnabled;
        public static Boolean IsDebugEnabled
        {
            get
            {
                if (!isDebugEnabled.HasValue)
                {
                    //Default Assumption that user has not enabled debugging
                    isDebugEnabled = false;

                    String debugXMLPath = DebugInfoXMLPath;
                    // A missing file leaves debugging off.
                    if (System.IO.File.Exists(debugXMLPath))
                    { 
                        XElement root = XElement.Load(debugXMLPath);
                        // Expects a ClientWCF child carrying an IsDebugEnabled attribute, and
                        // Boolean.Parse accepts true or false in any case. A missing element
                        // throws NullReferenceException, and other text throws FormatException; in
                        // both cases isDebugEnabled is already false, so later reads return false.
                        String isDebugEnabledAsString = root.Element("ClientWCF").Attribute("IsDebugEnabled").Value;
                        isDebugEnabled = Boolean.Parse(isDebugEnabledAsString);
                    }
                }

                return isDebugEnabled.Value;
            }
        }

        /// <summary>
        /// Only changes what DebugInfoXMLPath returns, so it must run before the first
        /// IsDebugEnabled read to take effect.
        /// </summary>
        public static void SetWebServiceDebugInfoXmlFilePath(String filePath)
        {
            webServiceDebugInfoXmlPath = filePath;
        }
        
        /// <summary>
        /// Appends each argument's ToString on its own line to a fixed file; FileMode.Append
        /// creates the file if it is missing, and a null argument throws NullReferenceException.
        /// </summary>
        public static void WriteOnFile(params object[] args)
        {
            FileStream fs = new FileStream(@"c:\loggg.log", FileMode.Append);
            StreamWriter w = new StreamWriter(fs);
            try
            {
                foreach (Object arg in args)
                    w.WriteLine(arg.ToString());
            }
            finally
            {
                w.Close();
                fs.Close();
            }
        }

        static List<ServiceCodes> lstValidLicenseServiceCodes = null;
        /// <summary>
        /// Built once on first read. Each entry pairs a product license state of Still or
        /// SoonToExpire with some support license state; no code with any other product license
        /// state is in the list.
        /// </summary>
        public static List<ServiceCodes> LstValidLicenseServiceCodes
        {
            get
            {
                if (lstValidLicenseServiceCodes == null)
                {
                    lstValidLicenseServiceCodes = new List<ServiceCodes>();
                    lstValidLicenseServiceCodes.AddRange(new ServiceCodes[]{ ServiceCodes.ProductLicenseSoonToExpire,
                                                                    ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseExpired,
                                                                    ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseExpiredAndFutured,
                                                                    ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseFutured,
                                                                    ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseSoonToExpire,
                                                                    ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseStill,
                                                                    ServiceCodes.ProductLicenseStill,
                                                                    ServiceCodes.ProductLicenseStillAndSupportLicenseExpired,
                                                                    ServiceCodes.ProductLicenseStillAndSupportLicenseExpiredAndFutured,
                                                                    ServiceCodes.ProductLicenseStillAndSupportLicenseFutured,
                                                                    ServiceCodes.ProductLicenseStillAndSupportLicenseSoonToExpire,
                                                                    ServiceCodes.ProductLicenseStillAndSupportLicenseStill});
                }
                return lstValidLicenseServiceCodes;
            }
        }

        /// <summary>
        /// Zero means not loaded; a config file holding 0 therefore leaves the cache at 0, and the
        /// file is loaded again on every read.
        /// </summary>
        static int numberOfThreads = 0;
        public static int NumberOfThreads { 
            get
            {
                if (numberOfThreads == 0)
                {
                    numberOfThreads = 0;
                    try
                    {
                        XElement root = XElement.Load(Path.Combine(ExecutingPath, @"Config\NumberOfThreads.xml"));
                        // root.Value joins all the text in the document, so the file should hold
                        // just a number; e.g. <Threads>8</Threads> yields 8. A negative number is
                        // returned as is.
                        numberOfThreads = Int32.Parse(root.Value);
                    }
                    catch (Exception ex)
                    {
                        // A missing file, bad XML, or text that is not a number or overflows Int32
                        // is logged and replaced by 5.
                        Tracer.LogException(ex);
                        //Any problem arised use default number of threads which is 5
                        numberOfThreads = 5;
                    }
                }
                return numberOfThreads;
            }
        }
    }

    /// <summary>
    /// Plain holder for license upgrade details with no validation; the DateTime properties stay
    /// DateTime.MinValue until they are set.
    /// </summary>
    public class UpgradeLicense
    {
        //DomainName
        String domainName;
        public String DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }

        //FullyQualifiedcomputerName
        String fullyQualifiedcomputerName;
        public String FullyQualifiedcomputerName
        {
            get { return fullyQualifiedcomputerName; }
            set { fullyQualifiedcomputerName = value; }
        }

        //SupportFromDate
        DateTime supportFromDate;
        public DateTime SupportFromDate
        {
            get { return supportFromDate; }
            set { supportFromDate = value; }
        }

        //SupportToDate
        DateTime supportToDate;
        public DateTime SupportToDate
        {
            get { return supportToDate; }
            set { supportToDate = value; }
        }

        //LicenseKey
        String licenseKey;
        public String LicenseKey
        {
            get { return licenseKey; }
            set { licenseKey = value; }
        }	

    }
}
