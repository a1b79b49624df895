/*
 * Keeps a machine's licence state as three lists of licence records plus a map of added
 * administrators, and converts that state to and from XML text. GetClassFromXmlString parses the
 * text and takes the domain and computer name from the first Licence element. It then builds one
 * record per Licence element, chosen by its type attribute, and finally copies the Admins entries
 * into the map. GetXmlLicenseElementAsStringFromClass walks the lists in the order product,
 * admin-count, upgrade, then writes the admins. The aggregate properties are recomputed from the
 * lists on each read, so read them only after the lists are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ElreVan.Utilities;
using System.Globalization;
namespace GalneTro
{
    public class LicenseSettings
    {

        /// <summary>
        /// Marker written in place of a number in Count and as the only scope entry. The parser
        /// compares the same word case-sensitively, so "unlimited" in lower case is not recognised.
        /// </summary>
        public const string Unlimited = "Unlimited";

        /// <summary>
        /// The parse and write methods below spell their element names as literals, so renaming one
        /// of these constants does not change the XML they read or write.
        /// </summary>
        public const string LicenseFile = "LicenseFile";
        public const string eltDomainName = "DomainName";
        public const string eltComputerName = "ComputerName";
        public const string eltScope = "Scope";
        public const string eltValidFrom = "ValidFrom";
        public const string eltValidUntil = "ValidUntil";
        public const string eltLicenseKey = "LicenseKey";
        public const string eltCount = "Count";

        /// <summary>
        /// This is for upgrade License only.
        /// </summary>
        public const string eltUpgradeFrom = "UpgradeFrom";
        /// <summary>
        /// This is for upgrade License only.
        /// </summary>
        public const string eltUpgradeUntil = "UpgradeUntil";
        public const string eltAdmins = "Admins";
        public const string eltAdmin = "Admin";
        public const string eltAdminLicenseDate = "AdminLicenseDate";


        public const string attrUserGuid = "UserGuid";

        public const string attrProductLicense = "ProductLicense";
        public const string attrAdminCountLicense = "AdminCountLicense";
        public const string attrUpgradeLicense = "UpgradeLicense";

        public const string attrType = "type";
        public const string attrIsRootAdmin = "IsRootAdmin";


        #region Privates

        /// <summary>
        /// When any admin-count licence is unlimited, the NoOfAdminCount getter skips the sum and
        /// returns this field. Callers then see -1 unless the setter stored another value.
        /// </summary>
        private int noOfAdminCount = -1;
        private List<string> scopeGuidList = new List<string>();

        //Properties

        private string domainName;
        private string fullyQualifiedcomputerName;
        /// <summary>
        /// The getter only ever sets this to true, and only after it finds an unlimited admin-count
        /// licence. Only the setter can set it back to false.
        /// </summary>
        private bool isUnlimitedAdminCount;
        /// <summary>
        /// Set to true by the getter once an unlimited product licence is found. After that, only
        /// the setter changes it.
        /// </summary>
        private bool isUnlimitedScopeCount;




        #endregion

        #region Public

        /// <summary>
        /// Filled by the parser in document order and read by the writer, which emits the licences
        /// in the same order.
        /// </summary>
        public List<ProductLicense> lstProductLicense = new List<ProductLicense>();
        public List<AdminCountLicense> lstAdminCountLicense = new List<AdminCountLicense>();
        public List<UpgradeLicense> lstUpgradeLicense = new List<UpgradeLicense>();

        /// <summary>
        /// Keyed by user GUID, with the value telling whether that admin is a root admin. The
        /// parser replaces this whole map only when the Admins element has children.
        /// </summary>
        public Dictionary<string, bool> dictAddedAdmins = new Dictionary<string, bool>();









        #endregion




        #region Properties
        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }
        public string FullyQualifiedcomputerName
        {
            get { return fullyQualifiedcomputerName; }
            set { fullyQualifiedcomputerName = value; }
        }
        /// <summary>
        /// Sums the counts of all admin-count licences unless one of them is unlimited. For
        /// example, licences with counts 5 and 3 give 8. The sum is stored in the field on every
        /// read, so any value set through the setter is overwritten unless the licences are
        /// unlimited.
        /// </summary>
        public int NoOfAdminCount
        {
            get 
            {
                if (!IsUnlimitedAdminCount)
                    noOfAdminCount = lstAdminCountLicense.AsEnumerable().Sum(alc => alc.NoOfAdminCount);
                return noOfAdminCount;
            }
            set
            {
                noOfAdminCount = value; 
            }
        }
        /// <summary>
        /// True if any admin-count licence is unlimited, or if the setter stored true.
        /// </summary>
        public bool IsUnlimitedAdminCount
        {
            get
            {
                var unlimitedLicense = lstAdminCountLicense.Where(alc => alc.IsUnlimitedAdminCount).FirstOrDefault();
                if (unlimitedLicense != null)
                    isUnlimitedAdminCount = true;

                return isUnlimitedAdminCount; 
            }
            set
            { 
                isUnlimitedAdminCount = value; 
            }
        }
        /// <summary>
        /// True if any product licence is unlimited, or if the setter stored true.
        /// </summary>
        public bool IsUnlimitedScopeCount
        {
            get
            {
                var alc = lstProductLicense.Where(proLic => proLic.IsUnlimitedScopeCount).FirstOrDefault();
                if (alc != null)
                    isUnlimitedScopeCount = true;

                return isUnlimitedScopeCount;
                
            }
            set
            { 
                isUnlimitedScopeCount = value; 
            }
        }

        /// <summary>
        /// When no product licence is unlimited, the getter appends each licence's scopes to the
        /// backing list before returning it. For example, on a new object, licences holding [a,b]
        /// and [c] give [a,b,c]. When a licence is unlimited, the backing list is returned
        /// unchanged.
        /// </summary>
        public List<string> ScopeGuidList
        {
            get
            {
                if (!IsUnlimitedScopeCount)
                {
                    foreach (var pl in lstProductLicense)
                        scopeGuidList.AddRange(pl.ScopeGuidList);
                }
                return scopeGuidList;
            }
            set
            {
                scopeGuidList = value; 
            }
        }



        #endregion
        /// <summary>
        /// Builds a LicenseSettings from XML text. Any exception is logged and swallowed. The
        /// caller gets null if the failure came before the object was created, otherwise the object
        /// as far as it had been filled.
        /// </summary>
        public static LicenseSettings GetClassFromXmlString(string strLicenceElement)
        {
            Tracer.LogEntrace();
            XElement licenceElement = null;
            LicenseSettings luc = null;
            try
            {
                // Null or empty text returns null without parsing.
                if (!String.IsNullOrEmpty(strLicenceElement))
                {
                    licenceElement = XElement.Parse(strLicenceElement);
                    // A root element with no child elements also returns null.
                    if (licenceElement.Elements().Count()  > 0)
                    {
                        luc = new LicenseSettings();
                        //Since assumed to be only one head license.
                        XElement hLicencel = licenceElement.Elements("Licence").First();
                        if (hLicencel != null)
                        {
                            // The top-level domain and computer name always come from the first
                            // Licence element, whatever its type.
                            luc.DomainName = hLicencel.Element("DomainName").Value;
                            luc.FullyQualifiedcomputerName = hLicencel.Element("FullyQualifiedcomputerName").Value.ToString();
                            
                            // Each Licence element is handled by its type attribute, compared
                            // without regard to case. Elements with other types are skipped. A
                            // missing child element throws, and the exception ends up in the catch
                            // below.
                            foreach (var ll in licenceElement.Elements("Licence"))
                            {
                                string ltype = ll.Attribute("type").Value;
                                if (String.Compare(ltype, "Product", StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    ProductLicense pl = new ProductLicense();

                                    pl.DomainName = ll.Element("DomainName").Value;
                                    pl.FullyQualifiedcomputerName = ll.Element("FullyQualifiedcomputerName").Value;
                                    // Dates are parsed with the invariant culture, which matches
                                    // the invariant ToString used by the writer for product and
                                    // upgrade dates.
                                    pl.FromDate = DateTime.Parse(ll.Element("ValidFrom").Value, CultureInfo.InvariantCulture);
                                    pl.ToDate = DateTime.Parse(ll.Element("ValidUntil").Value, CultureInfo.InvariantCulture);

                                    // The Scopes text is split on commas, and empty entries are
                                    // dropped, so "a,,b" gives [a,b].
                                    pl.ScopeGuidList = ll.Element("Scopes").Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                    // If the first entry is "Unlimited", the licence is flagged
                                    // unlimited and the list keeps that entry. Otherwise the list
                                    // is replaced by the split text of the ScopeGuidList element.
                                    if(pl.ScopeGuidList.Count > 0 && String.Compare(pl.ScopeGuidList[0], "Unlimited") ==0)
                                        pl.IsUnlimitedScopeCount = true;
                                    else
                                        pl.ScopeGuidList = ll.Element("ScopeGuidList").Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();

                                    pl.LicenseKey = ll.Element("LicenseKey").Value;
                                    luc.lstProductLicense.Add(pl);
                                }
                                else if (String.Compare(ltype, "AdminCount", StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    AdminCountLicense alc = new AdminCountLicense();
                                    alc.DomainName = ll.Element("DomainName").Value;
                                    alc.FullyQualifiedcomputerName = ll.Element("FullyQualifiedcomputerName").Value;
                                    alc.AdminLicenseDate = DateTime.Parse(ll.Element("AdminLicenseDate").Value, CultureInfo.InvariantCulture);

                                    // "Unlimited" sets the flag and leaves NoOfAdminCount at its
                                    // default of 1. Any other text must be an integer, because
                                    // Int32.Parse throws on text such as "five".
                                    var strCount = ll.Element("Count").Value;
                                    if (String.Compare(strCount, Unlimited) == 0)
                                        alc.IsUnlimitedAdminCount = true;
                                    else
                                        alc.NoOfAdminCount = Int32.Parse(strCount);
                                    alc.LicenseKey = ll.Element("LicenseKey").Value;
                                    luc.lstAdminCountLicense.Add(alc);
                                }
                                else if (String.Compare(ltype, "Upgrade", StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    UpgradeLicense ulc = new UpgradeLicense();
                                    ulc.DomainName = ll.Element("DomainName").Value;
                                    ulc.FullyQualifiedcomputerName = ll.Element("FullyQualifiedcomputerName").Value;

                                    ulc.SupportFromDate = DateTime.Parse(ll.Element("UpgradeFrom").Value, CultureInfo.InvariantCulture);
                                    ulc.SupportToDate = DateTime.Parse(ll.Element("UpgradeUntil").Value, CultureInfo.InvariantCulture);

                                    ulc.LicenseKey = ll.Element("LicenseKey").Value;
                                    luc.lstUpgradeLicense.Add(ulc);
                                }
                            }
                        }
                        // Admins is read from the root element, not from a Licence element.
                        var elAdmins = licenceElement.Element("Admins");
                        // A missing or empty Admins element leaves the map that the object was
                        // created with, which is empty.
                        if (elAdmins != null && elAdmins.Elements().Count() >0)
                        {
                            // The map is built locally and assigned only after the whole loop
                            // succeeds. A duplicate UserGuid, where Add throws, or an IsRootAdmin
                            // value that is not a boolean therefore leaves the object's map empty.
                            Dictionary<string, bool> admins = new Dictionary<string, bool>();
                            foreach (var el in elAdmins.Elements("Admin"))
                                admins.Add(el.Attribute("UserGuid").Value, Boolean.Parse( el.Attribute("IsRootAdmin").Value));

                            luc.dictAddedAdmins = admins;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }

            Tracer.LogExit();
            return luc;

            
        }


        /// <summary>
        /// Serialises the settings into a Licences element with one Licence element per record,
        /// followed by an Admins element.
        /// </summary>
        public static string GetXmlLicenseElementAsStringFromClass(LicenseSettings licensesettings)
        {
            Tracer.LogEntrace();
           
            XElement retLicense = new XElement("Licences",
                    new XAttribute("xmlns", "http://www.licensing.example/ALA_Licences"));

            foreach (var l in licensesettings.lstProductLicense)
            {
                XElement el = new XElement("Licence",
                         new XAttribute("type", "Product"));
                // Scopes are joined with commas, the form the parser splits. An unlimited licence
                // writes its single "Unlimited" entry.
                el.Add(
                     new XElement("DomainName", l.DomainName),
                     new XElement("FullyQualifiedcomputerName", l.FullyQualifiedcomputerName),
                     new XElement("Scopes", String.Join(",", l.ScopeGuidList.ToArray())),
                     new XElement("ValidFrom", l.FromDate.ToString(CultureInfo.InvariantCulture)),
                     new XElement("ValidUntil", l.ToDate.ToString(CultureInfo.InvariantCulture)),
                     new XElement("LicenseKey", l.LicenseKey));

                retLicense.Add(el);
            }
            foreach (var l in licensesettings.lstAdminCountLicense)
            {
                string strCount = string.Empty;
                // Writes "Unlimited" or the number as text, which is the form the parser's Count
                // branch expects.
                if (l.IsUnlimitedAdminCount)
                    strCount = Unlimited;
                else
                    strCount = l.NoOfAdminCount.ToString();
                XElement el = new XElement("Licence",
                         new XAttribute("type", "AdminCount"));
                // AdminLicenseDate is passed as a DateTime, so LINQ to XML writes it in its ISO
                // 8601 style format. DateTime.Parse can read that back.
                el.Add( 
                     new XElement("DomainName", l.DomainName),
                     new XElement("FullyQualifiedcomputerName", l.FullyQualifiedcomputerName),
                     new XElement("Count", strCount),
                     new XElement("AdminLicenseDate", l.AdminLicenseDate),
                     new XElement("LicenseKey", l.LicenseKey));

                retLicense.Add(el);
            }
            foreach (var l in licensesettings.lstUpgradeLicense)
            {
                XElement el = new XElement("Licence",
                            new XAttribute("type", "Upgrade"));
                el.Add(
                        new XElement("DomainName", l.DomainName),
                        new XElement("FullyQualifiedcomputerName", l.FullyQualifiedcomputerName),
                        new XElement("UpgradeFrom", l.SupportFromDate.ToString(CultureInfo.InvariantCulture)),
                        new XElement("UpgradeUntil", l.SupportToDate.ToString(CultureInfo.InvariantCulture)),
                        new XElement("LicenseKey", l.LicenseKey));

                retLicense.Add(el);
            }

            // Admins is always written, even when empty. The parser treats an empty element as
            // having no admins.
            XElement elAdmin = new XElement("Admins"
                                   );
            foreach (var ad in licensesettings.dictAddedAdmins)
            {
                // XAttribute writes a bool as "true" or "false".
                XElement elAdmins = new XElement("Admin", new XAttribute("UserGuid", ad.Key),
                                    new XAttribute("IsRootAdmin", ad.Value));

                elAdmin.Add(elAdmins);
            }

            retLicense.Add(elAdmin);

            Tracer.LogExit();
            // XElement.ToString returns indented text without an XML declaration.
            return retLicense.ToString();
        }
    }


    /// <summary>
    /// Plain holder for one product licence. The parser fills every property.
    /// </summary>
    public class ProductLicense
    {
        private string domainName;
        private string fullyQualifiedcomputerName;
        private DateTime fromDate;
        private DateTime toDate;
        /// <summary>
        /// Null until assigned. The parser always sets it, but a licence built elsewhere must set
        /// it before the owning settings are serialised or read through ScopeGuidList.
        /// </summary>
        private List<string> scopeGuidList;
        private bool isUnlimitedScopeCount;
        private string licenseKey;

        #region Properties
        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }
        public string FullyQualifiedcomputerName
        {
            get { return fullyQualifiedcomputerName; }
            set { fullyQualifiedcomputerName = value; }
        }
        public DateTime FromDate
        {
            get { return fromDate; }
            set { fromDate = value; }
        }
        public DateTime ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }
        public List<string> ScopeGuidList
        {
            get { return scopeGuidList; }
            set { scopeGuidList = value; }
        }
        public bool IsUnlimitedScopeCount
        {
            get { return isUnlimitedScopeCount; }
            set { isUnlimitedScopeCount = value; }
        }
        public string LicenseKey
        {
            get 
            {
                return licenseKey; 
            }
            set
            {
                licenseKey = value; 
            }
        }
    
    
        #endregion

    }

    /// <summary>
    /// Plain holder for one licence that limits how many administrators may be added.
    /// </summary>
    public class AdminCountLicense
    {
        private string domainName;
        private string fullyQualifiedcomputerName;
        /// <summary>
        /// Defaults to 1, so a licence created without a count is counted as one admin in the sum.
        /// Unlimited licences keep this value, but the aggregate ignores it.
        /// </summary>
        private int noOfAdminCount = 1;
        private bool isUnlimitedAdminCount;
        private DateTime adminLicenseDate;
        private string licenseKey;

        #region Properties

        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }
        public string FullyQualifiedcomputerName
        {
            get { return fullyQualifiedcomputerName; }
            set { fullyQualifiedcomputerName = value; }
        }
        public int NoOfAdminCount
        {
            get { return noOfAdminCount; }
            set { noOfAdminCount = value; }
        }
        public bool IsUnlimitedAdminCount
        {
            get { return isUnlimitedAdminCount; }
            set { isUnlimitedAdminCount = value; }
        }
        public DateTime AdminLicenseDate
        {
            get { return adminLicenseDate; }
            set { adminLicenseDate = value; }
        }
        public string LicenseKey
        {
            get
            {
                return licenseKey; 
            }
            set
            {
                licenseKey = value; 
            }
        }
        #endregion
    }








}
