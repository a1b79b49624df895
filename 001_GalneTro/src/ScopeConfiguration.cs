/*
 * Keeps one connection record per monitored domain in two tables: a domain row keyed by its name,
 * and a scope row that points to it through DomainId. Every method opens its own DBWrapper in a
 * using block, so calls share no state and each one reads or commits on its own. Passwords travel
 * as SecureString inside ScopeDetails and are stored as text encrypted by EncryptDecrypt with
 * EncryptDecrypt.EncryptDecryptKey; the read paths decrypt them again. The string methods build on
 * the object readers and turn each ScopeDetails into text through
 * ScopeDetails.GetScopeDetailAsXElement, while UpdateScopeDetails turns such a string back into an
 * object before saving it.
 */
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace GalneTro
{
    /// <summary>
    /// Holds only static methods and no fields, so all persistent state lives in the database that
    /// DBWrapper opens.
    /// </summary>
    public class ScopeConfiguration
    {
        /// <summary>
        /// Fetches the scope oobject from database
        /// </summary>
        /// <param name="domainName">Gets the scope object that matches this domain name</param>
        /// <returns> an empty object if there is no matching object else the object is returned</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ScopeDetails GetScopeDetailsFromDomainName(string domainName)
        {
            Tracer.LogEntrace(new object [] {domainName});
            // Starts as an empty object so that callers never get null; an unknown domain, or a
            // domain without a scope row, comes back with its fields unset.
            ScopeDetails details = new ScopeDetails();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                EncryptDecrypt enDec = null;
                // The domain name must match exactly, and FirstOrDefault returns null when there
                // is no match rather than throwing.
                var domain = db.DomainDBs.Where(i => i.Name == domainName).FirstOrDefault();
                if (null != domain)
                {
                    // Filters scope rows by domain name through the DomainDB association.
                    // AddNewScopeToDB allows one row per user name in a domain, so with rows
                    // (corp, alice) and (corp, bob) only the first row returned is read here.
                    var scopeDetails = db.ScopeDetailsTables.Where(i => i.DomainDB.Name == domain.Name).FirstOrDefault();
                    if (null != scopeDetails)
                    {
                        details = new ScopeDetails();
                        details.DomainName = scopeDetails.DomainDB.Name;
                        details.DomainDN = scopeDetails.DomainDB.DomainDN;
                        details.DomainController = scopeDetails.RootDc;
                        details.UserName = scopeDetails.UserName;
                        string pwd = scopeDetails.Password;
                        // A null or empty stored value leaves details.Password unset;
                        // AddNewScopeToDB stores string.Empty when no password was given, so that
                        // case reads back as no password.
                        if (!string.IsNullOrEmpty(pwd))
                        {
                            enDec = new EncryptDecrypt();
                            details.Password = SecureStringUtil.GetSecureStringFromPasswordString(enDec.Decrypt(pwd, EncryptDecrypt.EncryptDecryptKey));
                        }
                        details.IsDomainAdmin = scopeDetails.isDomainAdmin;
                    }
                }
                else
                {
                    // Only a missing domain is logged; a domain that exists without a scope row
                    // returns the empty object with no log line.
                    Tracer.Log("No Domain under the name {0}", domainName);
                }
            }
            Tracer.LogExit();
            return details;
        }

        /// <summary>
        /// Removes the selected scope from database
        /// </summary>
        /// <param name="domainname">Scope that will be deleted</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RemoveSelectedScope(string domainname)
        {
            Tracer.LogEntrace(new object[] { domainname });
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                var domain = db.DomainDBs.Where(i => i.Name == domainname).FirstOrDefault();
                if (null != domain)
                {
                    // Removes at most one scope row, the first for the domain. The domain row
                    // itself stays, and a later AddNewScopeToDB finds and reuses it.
                    var scopeDetails = db.ScopeDetailsTables.Where(i => i.DomainDB.Name == domain.Name).FirstOrDefault();

                    if (null != scopeDetails)
                    {
                        db.ScopeDetailsTables.DeleteOnSubmit(scopeDetails);

                        // Commits the queued delete; nothing is submitted when no scope row
                        // matched.
                        db.SubmitChanges();
                    }
                }
                else
                {
                    Tracer.Log("No Domain under the name {0}", domainname);
                }
            }
            Tracer.LogExit();
        }


        /// <summary>
        /// Stores the configuration to database the key is the Domain name
        /// </summary>
        /// <param name="scopeDetailAsString">Scope details in their string form</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateScopeDetails(string scopeDetailAsString)
        {
            Tracer.LogEntrace();
            // The string is turned back into an object before the database is opened; its
            // DomainName is the only key used to find the record.
            ScopeDetails details = ScopeDetails.GetScopeDetails(scopeDetailAsString);
            Tracer.Log("Updating the details for domain {0}", details.DomainName);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                var domain = db.DomainDBs.Where(i => i.Name == details.DomainName).FirstOrDefault();
                if (null != domain)
                {
                    // Updates only an existing scope row, the first for the domain; if none exists
                    // nothing is inserted, so a new domain must first go through AddNewScopeToDB.
                    var scopeDetails = db.ScopeDetailsTables.Where(i => i.DomainDB.Name == domain.Name).FirstOrDefault();
                    if (null != scopeDetails)
                    {
                        // Only RootDc, UserName, Password and isDomainAdmin are written; DomainDN
                        // stays as it was stored. Changing UserName here can make the row match a
                        // different pair in the duplicate check of AddNewScopeToDB.
                        scopeDetails.RootDc = details.DomainController;
                        scopeDetails.UserName = details.UserName;
                        EncryptDecrypt enDec = null;
                        // Defaults to an empty string, so a null Password clears the stored
                        // password instead of keeping the old one; later reads then leave Password
                        // unset.
                        string pwdEncrypted = string.Empty;
                        if (null != details.Password)
                        {
                            enDec = new EncryptDecrypt();
                            pwdEncrypted = enDec.Encrypt(SecureStringUtil.GetPasswordStringFromSecureString(details.Password), EncryptDecrypt.EncryptDecryptKey);
                        }
                        scopeDetails.Password = pwdEncrypted;
                        scopeDetails.isDomainAdmin = details.IsDomainAdmin;
                        db.SubmitChanges();
                    }
                }
                else
                {
                    Tracer.Log("No Domain under the name {0}", details.DomainName);
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Adds a new scope into database for storing it
        /// </summary>
        /// <param name="details">Details to be stored in the scope</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddNewScopeToDB(ScopeDetails details)
        {
            Tracer.LogEntrace(new object[]{details.DomainName});
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                EncryptDecrypt enDec = null;
                // The password is encrypted once, before any lookup, and string.Empty stands for
                // no password.
                string pwdEncrypted = string.Empty;
                if (null != details.Password)
                {
                    enDec = new EncryptDecrypt();
                    pwdEncrypted = enDec.Encrypt(SecureStringUtil.GetPasswordStringFromSecureString(details.Password), EncryptDecrypt.EncryptDecryptKey);
                }

                // A missing domain row is created and submitted at once, so that it exists in the
                // database before the scope row refers to it through DomainId.
                var domain = db.DomainDBs.Where(i => i.Name == details.DomainName).FirstOrDefault();
                if (null == domain)
                {
                    DomainDB newDomain = new DomainDB();
                    newDomain.Name = details.DomainName;
                    newDomain.DomainDN = details.DomainDN;

                    domain = newDomain;

                    db.DomainDBs.InsertOnSubmit(domain);

                    db.SubmitChanges();
                }
                else
                {
                    // An existing domain row is reused unchanged; its stored DomainDN is not
                    // replaced by details.DomainDN.
                    Tracer.Log("Domain {0} already exists in database", details.DomainName);
                }

               // The duplicate check uses the pair of domain name and user name. Adding (corp,
               // alice) and then (corp, bob) gives two rows, while adding (corp, alice) again
               // changes nothing and only logs, so changing a stored scope needs
               // UpdateScopeDetails.
               var scopeDetails = db.ScopeDetailsTables.Where(i => (i.DomainDB.Name == details.DomainName) && (i.UserName == details.UserName)).FirstOrDefault();
                if (null == scopeDetails)
                {
                    ScopeDetailsTable newScopeDetail = new ScopeDetailsTable();
                    // Links the scope row to its domain by key; domain is either the row just
                    // submitted or the one found above.
                    newScopeDetail.DomainId = domain.DomainId;
                    newScopeDetail.UserName = details.UserName; ;
                    newScopeDetail.Password = pwdEncrypted;
                    newScopeDetail.isDomainAdmin = details.IsDomainAdmin;
                    newScopeDetail.RootDc = details.DomainController;

                    scopeDetails = newScopeDetail;
                    db.ScopeDetailsTables.InsertOnSubmit(scopeDetails);
                    // Second commit, for the scope row only; the domain insert was committed on
                    // its own before it.
                    db.SubmitChanges();
                }
                else
                {
                    Tracer.Log("Scope {0} already exists in database", details.DomainName);
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Adds a new scope into database for storing it
        /// </summary>
        /// <param name="details">Details to be stored in the scope</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddNewScopeToDB(ScopeDetails details, string connectionString)
        {
            // Entry is traced only when Constants.IsDebugEnabled is set, while the exit trace
            // below always runs.
            if (Constants.IsDebugEnabled) Tracer.LogEntrace(new object[] { details.DomainName });
            using (DBWrapper dbWrapper = new DBWrapper(connectionString))
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                EncryptDecrypt enDec = null;
                string pwdEncrypted = string.Empty;
                if (null != details.Password)
                {
                    enDec = new EncryptDecrypt();
                    pwdEncrypted = enDec.Encrypt(SecureStringUtil.GetPasswordStringFromSecureString(details.Password), EncryptDecrypt.EncryptDecryptKey);
                }

                var domain = db.DomainDBs.Where(i => i.Name == details.DomainName).FirstOrDefault();
                if (null == domain)
                {
                    DomainDB newDomain = new DomainDB();
                    newDomain.Name = details.DomainName;
                    newDomain.DomainDN = details.DomainDN;

                    domain = newDomain;

                    db.DomainDBs.InsertOnSubmit(domain);

                    db.SubmitChanges();
                }
                else
                {
                    Tracer.Log("Domain {0} already exists in database");
                }

                var scopeDetails = db.ScopeDetailsTables.Where(i => (i.DomainDB.Name == details.DomainName) && (i.UserName == details.UserName)).FirstOrDefault();
                if (null == scopeDetails)
                {
                    ScopeDetailsTable newScopeDetail = new ScopeDetailsTable();
                    newScopeDetail.DomainId = domain.DomainId;
                    newScopeDetail.UserName = details.UserName; ;
                    newScopeDetail.Password = pwdEncrypted;
                    newScopeDetail.isDomainAdmin = details.IsDomainAdmin;
                    newScopeDetail.RootDc = details.DomainController;

                    scopeDetails = newScopeDetail;
                    db.ScopeDetailsTables.InsertOnSubmit(scopeDetails);
                    db.SubmitChanges();
                }
                else
                {
                    Tracer.Log("Scope {0} already exists in database");
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Returns all the scope detail as a list of string
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetAllScopeDetailAsListOfString()
        {
            Tracer.LogEntrace();
            List<string> allScopeDetailString = new List<string>();
            // Failures are logged and recorded rather than thrown, so the caller always gets a
            // list. If GetAllScopeDetailsAsList throws, that list is empty; if a later conversion
            // throws, it holds the strings built before the failure.
            try
            {
                List<ScopeDetails> scopeDetailsList = GetAllScopeDetailsAsList();
                foreach (ScopeDetails scopeDetail in scopeDetailsList)
                {
                    // Each entry is the text of one XML element for one scope row, with the order
                    // taken from GetAllScopeDetailsAsList.
                    string scopeDetailString = ScopeDetails.GetScopeDetailAsXElement(scopeDetail).ToString();
                    allScopeDetailString.Add(scopeDetailString);
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("Problem in getting the scope values", ex);
            }
            Tracer.LogExit(new object[]{allScopeDetailString});
            return allScopeDetailString;
        }

        /// <summary>
        /// Returns the Scope details for the domainname provided as a string, or string.empty if they cannot be read
        /// </summary>
        /// <param name="domainName">Domain name for getting details of scope</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetScopeDetailAsStringForThisDomain(string domainName)
        {
            Tracer.LogEntrace();
            string scopeDetailString = string.Empty;
            try
            {
                ScopeDetails scopeDetail = ScopeConfiguration.GetScopeDetailsFromDomainName(domainName);
                // An unknown domain still yields the empty ScopeDetails, which is converted as
                // well, so string.Empty comes back only when an exception is thrown.
                scopeDetailString = ScopeDetails.GetScopeDetailAsXElement(scopeDetail).ToString();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ErrorLog.UpdateErrorDetails("Problem in getting the scope values", ex);
            }
            Tracer.LogExit();
            return scopeDetailString;
        }

        /// <summary>
        /// Returns all the scope details as a list of scope detail objects
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<ScopeDetails> GetAllScopeDetailsAsList()
        {
            Tracer.LogEntrace();
            List<ScopeDetails> scopeDetailsList = new List<ScopeDetails>();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                // One EncryptDecrypt instance is shared by all rows.
                EncryptDecrypt enDec = new EncryptDecrypt();
                // ToList reads every scope row before the loop starts, and each row becomes one
                // ScopeDetails, including rows that share a domain.
                foreach (var scopeDetail in db.ScopeDetailsTables.ToList())
                {
                    ScopeDetails details = new ScopeDetails();
                    details.DomainName = scopeDetail.DomainDB.Name;
                    details.DomainDN = scopeDetail.DomainDB.DomainDN;
                    details.UserName = scopeDetail.UserName;
                    details.DomainController = scopeDetail.RootDc;
                    string pwd = scopeDetail.Password;
                    // No exception is caught here, so a failure while decrypting a password ends
                    // the whole read; only GetAllScopeDetailAsListOfString turns such a failure
                    // into an error log.
                    if (!string.IsNullOrEmpty(pwd))
                        details.Password = SecureStringUtil.GetSecureStringFromPasswordString(enDec.Decrypt(pwd,EncryptDecrypt.EncryptDecryptKey));
                    details.IsDomainAdmin = scopeDetail.isDomainAdmin;
                    scopeDetailsList.Add(details);
                }
            }
            // Only the number of entries is traced on exit, so no user names or passwords reach
            // the trace.
            Tracer.LogExit(new object[]{scopeDetailsList.Count});
            return scopeDetailsList;
        }
    }
}
