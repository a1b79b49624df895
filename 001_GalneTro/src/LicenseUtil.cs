using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using Microsoft.Win32;
using ElreVan.Utilities;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;

namespace GalneTro
{
    public class LicenseUtil
    {
        public static string XMLPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"ElreVanAccountLockedAnalyzerLicense.xml");
            }
        }

        #region "File Load and Save"

        /// <summary>
        /// Load function does exist license file and load the xml file to get license element as string.
        /// </summary>
        /// <returns>License element string.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string LoadRegisteredLicense()
        {
            Tracer.LogEntrace();
            string licenseXmlElement = string.Empty;
            if (File.Exists(XMLPath))
            {
                try
                {
                    var xEle = XElement.Load(XMLPath);
                    licenseXmlElement = xEle.ToString();
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                }
            }
            Tracer.LogExit();
            return licenseXmlElement;
        }

        /// <summary>
        /// This function saves the License xml file with the license info.
        /// </summary>
        /// <param name="strLicenceElement">License element string which needs to be saved.</param>
        /// <param name="message">Error message will be returned in this parameter.</param>
        /// <returns>Returns true if license is saved successfully.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool RegisterLicense(string strLicenceElement, out string message)
        {
            Tracer.LogEntrace(strLicenceElement);
            message = String.Empty;
            bool result = false;
            try
            {
                // Deserialize the License settings. and verify the information and save it in the xml.
                LicenseSettings licenseSettings = LicenseSettings.GetClassFromXmlString(strLicenceElement);
                if (licenseSettings != null && licenseSettings.lstProductLicense.Count > 0)
                {
                    bool isValidLicense = LicenseUtil.IsValidLicense(licenseSettings);

                    // Get Service code.
                    Dictionary<string, string> dictLicenseParameters = new Dictionary<string, string>();
                    ServiceCodes serviceCode = GetServiceCodeFromLicenseSettingsClass(licenseSettings, out dictLicenseParameters);

                    if (!isValidLicense)
                    {
                        message = "Provided license information is not valid";
                    }
                    else if (!Constants.LstValidLicenseServiceCodes.Contains(serviceCode))
                    {
                        message = "The provided license key is not valid for the selected account lockout analyzer. Please enter valid license key.";
                    }
                    else if (LicenseUtil.IsValidFQDN(licenseSettings.FullyQualifiedcomputerName, out message))
                    {
                        var xe = XElement.Parse(strLicenceElement);
                        xe.Save(XMLPath);
                        message = "License was saved and verified successfully";
                        result = true;
                    }
                }
                else
                {
                    message = "Provided license information is not valid";
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = "Failed to register the License. Please copy the license file to %userprofile%.";
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function is to register Support license.
        /// </summary>
        /// <param name="strLicenceElement">License element string. containing the upgrade license to be verified and saved in the XML.</param>
        /// <param name="message">Error message will be returned in this parameter.</param>
        /// <returns>Returns value indicating whether license was registered or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool RegisterSupportLicense(string strLicenceElement, out string message)
        {
            Tracer.LogEntrace();
            bool result = false;
            try
            {
                // Deserialize the License settings. and verify the information and save it in the xml.
                LicenseSettings licenseSettings = LicenseSettings.GetClassFromXmlString(strLicenceElement);
                if (licenseSettings != null && licenseSettings.lstAdminCountLicense.Count == 0 && licenseSettings.lstProductLicense.Count == 0 && LicenseUtil.IsValidSupportLicense(licenseSettings))
                {
                    if (LicenseUtil.IsValidFQDN(licenseSettings.FullyQualifiedcomputerName, out message))
                    {
                        var xe = XElement.Parse(strLicenceElement);
                        if (LicenseUtil.Save(xe.ToString(), out message))
                        {
                            message = "Support license was saved and verified successfully";
                            result = true;
                        }
                    }
                }
                else
                {
                    message = "Provided license information is not valid";
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = "Failed to save the support License, Please re-attempt saving the license or ensure other active support licenses do not exist. Try copy the license file to %userprofile%.";
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function saves the License xml file with the license info.
        /// </summary>
        /// <param name="strLicenceElement">License element string which needs to be saved.</param>
        /// <param name="message">Error message will be returned in this parameter.</param>
        /// <returns>Returns true if license is saved successfully.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool RegisterAdminCountLicense(string strLicenceElement, out string message)
        {
            Tracer.LogEntrace();
            bool result = false;
            try
            {
                // Deserialize the License settings. and verify the information and save it in the xml.
                LicenseSettings licenseSettings = LicenseSettings.GetClassFromXmlString(strLicenceElement);
                if (licenseSettings != null && licenseSettings.lstUpgradeLicense.Count == 0 && licenseSettings.lstProductLicense.Count == 0 && LicenseUtil.IsValidAdminCountLicense(licenseSettings))
                {
                    if (LicenseUtil.IsValidFQDN(licenseSettings.FullyQualifiedcomputerName, out message))
                    {
                        var xe = XElement.Parse(strLicenceElement);
                        if (LicenseUtil.Save(xe.ToString(), out message))
                        {
                            message = "License to increase the admin account count was saved and verified successfully";
                            result = true;
                        }
                    }
                }
                else
                {
                    message = "Provided license information is not valid";
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = "Failed to register the License. Please copy the license file to %userprofile%.";
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function adds the administrators list in the license xml file. Restricts addition of administrators beyond the limit.
        /// </summary>
        /// <param name="dictAdminElements">Administrator list</param>
        /// <param name="message">Error messsage would be returned in this parameter.</param>
        /// <returns>Returns boolean indiciating whether admin was added or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool AddAdmin(Dictionary<string, bool> dictAdminElements, out string message)
        {
            Tracer.LogEntrace(dictAdminElements.Count);
            bool result = false;
            message = string.Empty;
            if (File.Exists(XMLPath))
            {
                XElement xLicenseFile = XElement.Load(LicenseUtil.XMLPath);
                LicenseSettings licenseSettings = LicenseSettings.GetClassFromXmlString(xLicenseFile.ToString());

                int allowedAdminsCount = licenseSettings.NoOfAdminCount - licenseSettings.dictAddedAdmins.Count;
                if (licenseSettings.IsUnlimitedAdminCount || allowedAdminsCount >= dictAdminElements.Count)
                {
                    var xAddedAdminsParent = xLicenseFile.Element("AdminsAdded");
                    if (xAddedAdminsParent == null)
                    {
                        xAddedAdminsParent = new XElement("AdminsAdded");
                        xLicenseFile.Add(xAddedAdminsParent);
                    }

                    XElement xAddedAdmin = null;
                    foreach (KeyValuePair<string, bool> p in dictAdminElements)
                    {
                        xAddedAdmin = new XElement("Admin", new XAttribute("Admin", p.Key), new XAttribute("AllowPasswordChangeUsingDoNext", p.Value));
                        var elt = xLicenseFile.Element("AdminsAdded");
                        elt.Add(xAddedAdmin);
                    }
                    xLicenseFile.Save(XMLPath);
                    message = "Administrators were saved successfully. This change will be effective during next monitoring session as selected in the application settings.";
                    result = true;
                }
                else
                {
                    message = message + "Allowed " + allowedAdminsCount + " more administrators. Remove existing to continue.";
                }

            }
            else
            {
                message = message + "License could not be verified.";
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function checks the registered license and returns the service code describing its status.
        /// If no license file exists, the trial license code is returned.
        /// </summary>
        /// <param name="dictLicenseParameters">License parameters will be returned in this parameter.</param>
        /// <returns>Service code of the registered license.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ServiceCodes CheckLicense(out Dictionary<string, string> dictLicenseParameters)
        {
            Tracer.LogEntrace();
            ServiceCodes serviceCode = ServiceCodes.TrialLicense;
            dictLicenseParameters = new Dictionary<string, string>();
            if (File.Exists(XMLPath))
            {
                XElement xLicenseFile = XElement.Load(XMLPath);
                LicenseSettings licenseSettings = LicenseSettings.GetClassFromXmlString(xLicenseFile.ToString());
                if (LicenseUtil.IsValidLicense(licenseSettings))
                    serviceCode = GetServiceCodeFromLicenseSettingsClass(licenseSettings, out dictLicenseParameters);
                else
                    serviceCode = ServiceCodes.InvalidLicense;
            }
            else
            {
                serviceCode = ServiceCodes.TrialLicense;
            }
            Tracer.LogExit(serviceCode);
            return serviceCode;
        }

        /// <summary>
        /// This function saves the license key in the xml file. It uses XDocument's Save function.
        /// </summary>
        /// <param name="strLicenceElement">Element that needs to be appended in the document.</param>
        /// <returns>Boolean indicating whether save was successful.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool Save(string strLicenceElement, out string message)
        {
            Tracer.LogEntrace();
            bool result = false;
            message = string.Empty;
            try
            {
                var xeLicenseInfoToBeSaved = XElement.Parse(strLicenceElement);
                if (File.Exists(XMLPath))
                {
                    var xLicenseFileInHand = XElement.Load(XMLPath);
                    foreach (XElement xeLicenseInfoToSave in xeLicenseInfoToBeSaved.Elements())
                    {
                        string key = xeLicenseInfoToSave.Element("LicenseKey").Value;
                        var cn = xLicenseFileInHand.Elements("Settings").Elements("ProductLicense").Where(elt => elt.Value == key).FirstOrDefault();
                        if ((cn == null))
                        {
                            xLicenseFileInHand.Add(xeLicenseInfoToSave);
                            result = true;
                        }
                        else
                        {
                            message = "The License key being saved is already in license file.";
                        }
                    }
                    xLicenseFileInHand.Save(XMLPath);
                }
                else
                {
                    message = "Unable to save or locate License file";
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = ex.Message;
            }
            Tracer.LogExit(result, message);
            return result;
        }

        #endregion

        #region "License and support license verifications"

        /// <summary>
        /// This function verifies the validity of the license information.
        /// </summary>
        /// <param name="licenseSettings">License settigns deserialized object.</param>
        /// <returns>Boolean indiciating where license info is valid or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsValidLicense(LicenseSettings licenseSettings)
        {
            Tracer.LogEntrace();
            bool result = false;
            bool isProductLicenseValid = true; bool isAdminCountLicenseValid = true; bool isSupportLicenseValid = true;
            foreach (ProductLicense pl in licenseSettings.lstProductLicense)
            {
                isProductLicenseValid = LicenseUtil.CheckProductLicenseValidity(pl.DomainName, pl.FullyQualifiedcomputerName, string.Join("|", pl.ScopeGuidList.ToArray()), pl.FromDate, pl.ToDate, pl.LicenseKey);
                if (isProductLicenseValid == false)
                    break;
            }

            foreach (AdminCountLicense ac in licenseSettings.lstAdminCountLicense)
            {
                var strAdminsCount = ac.IsUnlimitedAdminCount ? "*" : ac.NoOfAdminCount.ToString();
                isAdminCountLicenseValid = LicenseUtil.CheckAdminLicenseValidity(ac.DomainName, ac.FullyQualifiedcomputerName, strAdminsCount, ac.AdminLicenseDate, ac.LicenseKey);
                if (isAdminCountLicenseValid == false)
                    break;
            }

            foreach (UpgradeLicense ul in licenseSettings.lstUpgradeLicense)
            {
                isSupportLicenseValid = LicenseUtil.CheckUpgradeLicenseValitity(ul.DomainName, ul.FullyQualifiedcomputerName, ul.SupportFromDate, ul.SupportToDate, ul.LicenseKey);
                if (isSupportLicenseValid == false)
                    break;
            }

            if (isProductLicenseValid && isAdminCountLicenseValid && isSupportLicenseValid)
                result = true;

            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function verifies the validity of the license information.
        /// </summary>
        /// <param name="licenseSettings">License settigns deserialized object.</param>
        /// <returns>Boolean indiciating where license info is valid or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsValidSupportLicense(LicenseSettings licenseSettings)
        {
            Tracer.LogEntrace();
            bool result = false;
            if (licenseSettings.lstUpgradeLicense.Count > 0)
            {
                foreach (UpgradeLicense ul in licenseSettings.lstUpgradeLicense)
                {
                    result = LicenseUtil.CheckUpgradeLicenseValitity(ul.DomainName, ul.FullyQualifiedcomputerName, ul.SupportFromDate, ul.SupportToDate, ul.LicenseKey);
                    if (result == false)
                        break;
                }
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function verifies the validity of the license information.
        /// </summary>
        /// <param name="licenseSettings">License settigns deserialized object.</param>
        /// <returns>Boolean indiciating where license info is valid or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsValidAdminCountLicense(LicenseSettings licenseSettings)
        {
            Tracer.LogEntrace();
            bool result = false;
            if (licenseSettings.lstAdminCountLicense.Count > 0)
            {
                string strNoOfAdmins;
                foreach (AdminCountLicense ac in licenseSettings.lstAdminCountLicense)
                {
                    strNoOfAdmins = ac.IsUnlimitedAdminCount ? "*" : ac.NoOfAdminCount.ToString();
                    result = LicenseUtil.CheckAdminLicenseValidity(ac.DomainName, ac.FullyQualifiedcomputerName, strNoOfAdmins, ac.AdminLicenseDate, ac.LicenseKey);
                    if (result == false)
                        break;
                }
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// This function checks the product license validity. It recalculates the key and compares it with the one provided in license.
        /// If same then, the license would be considered valid.
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="computerName">Computer name</param>
        /// <param name="scopeList">Scope list</param>
        /// <param name="validFrom">Valid From Date</param>
        /// <param name="validTill">Valid Till date</param>
        /// <param name="key">Key mentioned in the license file</param>
        /// <returns>Boolean indicating whether the license is valid or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckProductLicenseValidity(string domainName, string computerName, string scopeList, DateTime validFrom, DateTime validTill, string key)
        {
            Tracer.LogEntrace(domainName, computerName, scopeList, validFrom, validTill, key);
            string generatedKey = GetLicenseKey(String.Format(@"{0}{1}{2}{3}{4}", domainName, computerName, scopeList, validFrom.ToString("d"), validTill.ToString("d")));
            if (String.Compare(generatedKey, key, StringComparison.InvariantCulture) == 0)
            {
                Tracer.LogExit(true);
                return true;
            }

            Tracer.LogExit(false);
            return false;
        }

        /// <summary>
        /// Verifies the admin upgrade license validity
        /// </summary>
        /// <param name="domainName">Domain Name</param>
        /// <param name="computerName">Computer Name</param>
        /// <param name="noOfAdmin">Admins Count</param>
        /// <param name="adminLicenseDate">Admin license date</param>
        /// <param name="key">Upgrade license key </param>
        /// <returns>Indicating whether admin upgrade license key is valid or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckAdminLicenseValidity(string domainName, string computerName, string noOfAdmin, DateTime adminLicenseDate, string key)
        {
            Tracer.LogEntrace(domainName, computerName, noOfAdmin, key, adminLicenseDate.ToString(CultureInfo.InvariantCulture));
            string generatedKey = GetLicenseKey(String.Format(@"{0}{1}{2}{3}", domainName, computerName, noOfAdmin.ToString(), adminLicenseDate.ToString(CultureInfo.InvariantCulture)));
            if (String.Compare(generatedKey, key, StringComparison.InvariantCulture) == 0)
            {
                Tracer.LogExit(true);
                return true;
            }

            Tracer.LogExit(false);
            return false;
        }

        /// <summary>
        /// This function checks the upgrade license validity. It recalculates the key and compares it with the one provided in license.
        /// If same then, the license would be considered valid.
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="computerName">Computer name</param>
        /// <param name="upgradeFrom">Upgrade license is valid from this date</param>
        /// <param name="upgradeUntil">Upgrade license is valid till this date</param>
        /// <param name="key">Key mentioned in the license file</param>
        /// <returns>Boolean indicating whether the license is valid or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckUpgradeLicenseValitity(string domainName, string computerName, DateTime upgradeFrom, DateTime upgradeUntil, string key)
        {
            Tracer.LogEntrace(domainName, computerName, upgradeFrom, upgradeUntil, key);
            string generatedKey = GetLicenseKey(String.Format(@"{0}{1}{2}{3}", domainName, computerName, upgradeFrom.ToString("d"), upgradeUntil.ToString("d")));
            if (String.Compare(generatedKey, key, StringComparison.InvariantCulture) == 0)
            {
                Tracer.LogExit();
                return true;
            }

            Tracer.LogExit();
            return false;
        }

        /// <summary>
        /// This function returns the hashed string for the input string provided.
        /// </summary>
        /// <param name="stringToBeHashed">string to be hashed</param>
        /// <returns>Hashed string</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetLicenseKey(string stringToBeHashed)
        {
            byte[] toBeHashedArr = Encoding.Unicode.GetBytes(stringToBeHashed.ToUpper());
            SHA256 sha = new SHA256Managed();
            byte[] hashed = sha.ComputeHash(toBeHashedArr);
            StringBuilder hashedKey = new StringBuilder();
            foreach (byte b in hashed) hashedKey.Append(b.ToString("x2"));

            hashedKey.Insert(5, '-');
            hashedKey.Insert(11, '-');
            hashedKey.Insert(17, '-');
            hashedKey.Insert(23, '-');
            return hashedKey.ToString(0, 29);
        }

        #endregion

        #region "Service code and license status calculation.."

        /// <summary>
        /// This function returns the service code from the licensesettings class.
        /// In this process entire licensesettings information is verified
        /// Checks if license is live / soon to expire / expired / future and 
        /// checks if support license is live / soon to expire / expired / future
        /// dict provides the parameters if the license is not expired or is not in future. If license is expired / support license is expired or future the this function
        /// expects dict to be empty. this way dictionary conveys if license is working properly.
        /// </summary>
        /// <param name="licenseSettings"></param>
        /// <param name="dictLicenseParameters"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ServiceCodes GetServiceCodeFromLicenseSettingsClass(LicenseSettings licenseSettings, out Dictionary<string, string> dictLicenseParameters)
        {
            Tracer.LogEntrace();
            ServiceCodes serviceCode = ServiceCodes.None;
            DateTime now = DateTime.Now;
            dictLicenseParameters = new Dictionary<string, string>();
            LicenseStatus productLicenseStatus = LicenseStatus.None;
            LicenseStatus supportLicenseStatus = LicenseStatus.None;
            if (licenseSettings != null)
            {
                var liveLicense = licenseSettings.lstProductLicense.Where(pl => pl.FromDate < now && pl.ToDate > now).FirstOrDefault();
                if (liveLicense != null)
                {
                    dictLicenseParameters.Add("LiveProductStartDate", liveLicense.FromDate.ToString());
                    dictLicenseParameters.Add("LiveProductEndDate", liveLicense.ToDate.ToString());
                    if (liveLicense.ToDate > now.AddDays(10))
                        productLicenseStatus = LicenseStatus.Live;
                    else
                    {
                        productLicenseStatus = LicenseStatus.SoonToExpire;
                        dictLicenseParameters.Add("DaysToProductLicenseExpire", ((int)liveLicense.ToDate.Subtract(DateTime.Now).TotalDays).ToString());
                    }
                }
                else
                {
                    var maxToDateLicense = licenseSettings.lstProductLicense.Where(pl => pl.ToDate < DateTime.Now).Max();
                    if (maxToDateLicense != null)
                    {
                        dictLicenseParameters.Add("ProductLicenseStartDate", maxToDateLicense.FromDate.ToString());
                        dictLicenseParameters.Add("ProductLicenseEndDate", maxToDateLicense.ToDate.ToString());
                        productLicenseStatus = LicenseStatus.Expired;
                    }
                    var futureLicense = licenseSettings.lstProductLicense.Where(pl => pl.ToDate > now).FirstOrDefault();
                    if (futureLicense != null)
                    {
                        dictLicenseParameters.Add("FutureProductLicenseStartDate", futureLicense.FromDate.ToString());
                        dictLicenseParameters.Add("FutureProductLicenseEndDate", futureLicense.ToDate.ToString());
                        if (productLicenseStatus.Equals(LicenseStatus.Expired))
                            productLicenseStatus = LicenseStatus.ExpiredAndFutured;
                        else
                            productLicenseStatus = LicenseStatus.Futured;
                    }
                }

                var aliveUpgradeLicense = licenseSettings.lstUpgradeLicense.Where(ul => ul.SupportFromDate < now && ul.SupportToDate > now).FirstOrDefault();
                if (aliveUpgradeLicense != null)
                {
                    dictLicenseParameters.Add("SupportStartDate", aliveUpgradeLicense.SupportFromDate.ToString());
                    dictLicenseParameters.Add("SupportEndDate", aliveUpgradeLicense.SupportToDate.ToString());
                    if (aliveUpgradeLicense.SupportToDate > now.AddDays(10))
                        supportLicenseStatus = LicenseStatus.Live;
                    else
                    {
                        supportLicenseStatus = LicenseStatus.SoonToExpire;
                        dictLicenseParameters.Add("DaysToSupportExpire", ((int)aliveUpgradeLicense.SupportToDate.Subtract(DateTime.Now).TotalDays).ToString());
                    }
                }
                else
                {
                    var maxUpgradeDateLicense = licenseSettings.lstUpgradeLicense.Where(ul => ul.SupportToDate < DateTime.Now).Max();
                    if (maxUpgradeDateLicense != null)
                    {
                        dictLicenseParameters.Add("SupportStartDate", maxUpgradeDateLicense.SupportFromDate.ToString());
                        dictLicenseParameters.Add("SupportEndDate", maxUpgradeDateLicense.SupportToDate.ToString());
                        supportLicenseStatus = LicenseStatus.Expired;
                    }
                    var futureUpgradeLicense = licenseSettings.lstUpgradeLicense.Where(ul => ul.SupportToDate > now).FirstOrDefault();
                    if (futureUpgradeLicense != null)
                    {
                        dictLicenseParameters.Add("FutureSupportStartDate", futureUpgradeLicense.SupportFromDate.ToString());
                        dictLicenseParameters.Add("FutureSupportEndDate", futureUpgradeLicense.SupportToDate.ToString());
                        if (supportLicenseStatus.Equals(LicenseStatus.Expired))
                            supportLicenseStatus = LicenseStatus.ExpiredAndFutured;
                        else
                            supportLicenseStatus = LicenseStatus.Futured;
                    }
                }

                serviceCode = CreateServiceCodeFromLicenseStatus(productLicenseStatus, supportLicenseStatus);
            }

            Tracer.LogExit(serviceCode, dictLicenseParameters.Count);
            return serviceCode;
        }

        /// <summary>
        /// Creates service code from license status enum.
        /// </summary>
        /// <param name="productLicenseStatus">Product license status</param>
        /// <param name="supportLicenseStatus">Support license status</param>
        /// <returns>Service code</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ServiceCodes CreateServiceCodeFromLicenseStatus(LicenseStatus productLicenseStatus, LicenseStatus supportLicenseStatus)
        {
            Tracer.LogEntrace(productLicenseStatus, supportLicenseStatus);
            ServiceCodes serviceCode = ServiceCodes.None;
            switch (productLicenseStatus)
            {
                // DEFAULT SERVICE CODE -- THIS IS NEVER SUPPOSED TO HAPPEN
                case LicenseStatus.None:
                    switch (supportLicenseStatus)
                    {
                        case LicenseStatus.None: break;//--not possible
                        case LicenseStatus.Live: break;//--not possible
                        case LicenseStatus.SoonToExpire: break;//--not possible
                        case LicenseStatus.Expired: break;//--not possible
                        case LicenseStatus.ExpiredAndFutured: break;//--not possible
                        case LicenseStatus.Futured: break;//--not possible
                    }
                    break;
                //PRODUCT -- > LIVE
                case LicenseStatus.Live:
                    switch (supportLicenseStatus)
                    {
                        case LicenseStatus.None:
                            serviceCode = ServiceCodes.ProductLicenseStill;
                            break;
                        case LicenseStatus.Live:
                            serviceCode = ServiceCodes.ProductLicenseStillAndSupportLicenseStill;
                            break;
                        case LicenseStatus.SoonToExpire:
                            serviceCode = ServiceCodes.ProductLicenseStillAndSupportLicenseSoonToExpire;
                            break;
                        case LicenseStatus.Expired:
                            serviceCode = ServiceCodes.ProductLicenseStillAndSupportLicenseExpired;
                            break;
                        case LicenseStatus.ExpiredAndFutured:
                            serviceCode = ServiceCodes.ProductLicenseStillAndSupportLicenseExpiredAndFutured;
                            break;
                        case LicenseStatus.Futured:
                            serviceCode = ServiceCodes.ProductLicenseStillAndSupportLicenseFutured;
                            break;
                    }
                    break;
                //PRODUCT -- > SOON TO EXPIRE
                case LicenseStatus.SoonToExpire:
                    switch (supportLicenseStatus)
                    {
                        case LicenseStatus.None:
                            serviceCode = ServiceCodes.ProductLicenseSoonToExpire;
                            break;
                        case LicenseStatus.Live:
                            serviceCode = ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseStill;
                            break;
                        case LicenseStatus.SoonToExpire:
                            serviceCode = ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseSoonToExpire;
                            break;
                        case LicenseStatus.Expired:
                            serviceCode = ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseExpired;
                            break;
                        case LicenseStatus.ExpiredAndFutured:
                            serviceCode = ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseExpiredAndFutured;
                            break;
                        case LicenseStatus.Futured:
                            serviceCode = ServiceCodes.ProductLicenseSoonToExpireAndSupportLicenseFutured;
                            break;
                    }
                    break;
                // PRODUCT -- > EXPIRED
                case LicenseStatus.Expired:
                    switch (supportLicenseStatus)
                    {
                        case LicenseStatus.None:
                            serviceCode = ServiceCodes.ProductLicenseExpired;
                            break;
                        case LicenseStatus.Live:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndSuppotLicenseStill;
                            break;
                        case LicenseStatus.SoonToExpire:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndSuppotLicenseSoonToExpire;
                            break;
                        case LicenseStatus.Expired:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndSuppotLicenseExpired;
                            break;
                        case LicenseStatus.ExpiredAndFutured:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndSuppotLicenseExpiredAndFutured;
                            break;
                        case LicenseStatus.Futured:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndSuppotLicenseFutured;
                            break;
                    }
                    break;
                // PRODUCT -- > EXPIRED AND FUTURED
                case LicenseStatus.ExpiredAndFutured:
                    switch (supportLicenseStatus)
                    {
                        case LicenseStatus.None:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndFutured;
                            break;
                        case LicenseStatus.Live:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndFuturedAndSupportLicenseStill;
                            break;
                        case LicenseStatus.SoonToExpire:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndFuturedAndSupportLicenseSoonToExpire;
                            break;
                        case LicenseStatus.Expired:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndFuturedAndSupportLicenseExpired;
                            break;
                        case LicenseStatus.ExpiredAndFutured:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndFuturedAndSupportLicenseExpiredAndFutured;
                            break;
                        case LicenseStatus.Futured:
                            serviceCode = ServiceCodes.ProductLicenseExpiredAndFuturedAndSupportLicenseFutured;
                            break;
                    }
                    break;
                // PRODUCT -- > FUTURED
                case LicenseStatus.Futured:
                    switch (supportLicenseStatus)
                    {
                        case LicenseStatus.None:
                            serviceCode = ServiceCodes.ProductLicenseFutured;
                            break;
                        case LicenseStatus.Live:
                            serviceCode = ServiceCodes.ProductLicenseFuturedAndSupportLicenseStill;
                            break;
                        case LicenseStatus.SoonToExpire:
                            serviceCode = ServiceCodes.ProductLicenseFuturedAndSupportLicenseSoonToExpire;
                            break;
                        case LicenseStatus.Expired:
                            serviceCode = ServiceCodes.ProductLicenseFuturedAndSupportLicenseExpired;
                            break;
                        case LicenseStatus.ExpiredAndFutured:
                            serviceCode = ServiceCodes.ProductLicenseFuturedAndSupportLicenseExpiredAndFutured;
                            break;
                        case LicenseStatus.Futured:
                            serviceCode = ServiceCodes.ProductLicenseFuturedAndSupportLicenseFutured;
                            break;
                    }
                    break;
            }
            Tracer.LogExit(serviceCode);
            return serviceCode;
        }

        /// <summary>
        /// This function checks if license fqdn of this machine.
        /// </summary>
        /// <param name="machineNameInLicenseFile">Fqdn of licensed machine</param>
        /// <param name="message">Error message to be retured. if any.</param>
        /// <returns>Boolean indicating whether we are running same machine or not.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsValidFQDN(string machineNameInLicenseFile, out string message)
        {
            Tracer.LogEntrace(machineNameInLicenseFile);
            string machineName = Environment.MachineName;
            bool isLicensedMachine = false;
            message = string.Empty;
            if (machineName.Equals(machineNameInLicenseFile, StringComparison.InvariantCultureIgnoreCase))
                isLicensedMachine = true;
            else
                message = "License was created for machine " + machineNameInLicenseFile + ". It can't be used in machine " + machineName + ". Please provide the valid license.";
            Tracer.LogExit(isLicensedMachine);
            return isLicensedMachine;
        }

        #endregion
    }
}
