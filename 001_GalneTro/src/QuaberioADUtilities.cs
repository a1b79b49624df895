/*
 * Finds users in Active Directory and reads their attributes for the lockout tool. Most lookups
 * build a DirectorySearcher over the given domain entry, escape the search value with
 * EscapeLdapFilterValue, take the first match with FindOne, and return that entry or one of its
 * attributes. Methods with a try block log failures through Tracer and return null, an empty
 * string or false. The others pass exceptions to the caller. Time and integer attributes are
 * converted by DirectoryEntryUtility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElreVan;
using ElreVan.Utilities;
using ElreVan.DirectoryServices;
using System.DirectoryServices;
using System.Management;
using System.Data.Linq;
using System.ServiceProcess;

namespace GalneTro
{
    public class QuaberioADUtilities
    {
        /// <summary>
        /// Returns the first entry whose sAMAccountName matches, or null when nothing matches or
        /// the search throws. domainEntry must not be null, because its Path is read before the try
        /// block.
        /// </summary>
        public static DirectoryEntry GetDirectoryEntryFromUserName(DirectoryEntry domainEntry, string userName)
        {
            Tracer.LogEntrace(domainEntry.Path, userName);
            DirectoryEntry retDirEntry = null;
            try
            {
                if (userName.Contains("\\"))
                    userName = userName.Substring(userName.IndexOf("\\") + 1);
                else if (userName.Contains("@"))
                    userName = userName.Substring(0, userName.IndexOf("@"));
                DirectorySearcher dSearcher = new DirectorySearcher(domainEntry);
                // Escaping stops characters such as '*' or '(' in the name from changing the
                // filter. For example, "a*" becomes (sAMAccountName=a\2a) and matches only that
                // literal name.
                dSearcher.Filter = (string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(userName)));
                // sAMAccountName is unique within a domain, so FindOne returns at most the one
                // expected entry.
                SearchResult result = dSearcher.FindOne();
                if (result != null)
                    retDirEntry = result.GetDirectoryEntry();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(retDirEntry != null ? retDirEntry.Path : null);
            return retDirEntry;
        }
        /// <summary>
        /// Runs the same search as GetDirectoryEntryFromUserName but returns the entry's
        /// userPrincipalName. An empty string means there was no match or a failure.
        /// </summary>
        public static string GetUserPrincipalNameFromUserName(DirectoryEntry domainEntry, string userName)
        {
            Tracer.LogEntrace(domainEntry.Path, userName);
            DirectoryEntry retDirEntry = null;
            string retuserPrinciplename = string.Empty;
            try
            {
                if (userName.Contains("\\"))
                    userName = userName.Substring(userName.IndexOf("\\") + 1);
                else if (userName.Contains("@"))
                    userName = userName.Substring(0, userName.IndexOf("@"));
                DirectorySearcher dSearcher = new DirectorySearcher(domainEntry);
                dSearcher.Filter = (string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(userName)));
                SearchResult result = dSearcher.FindOne();
                if (result != null)
                {
                    retDirEntry = result.GetDirectoryEntry();
                    // If the user has no userPrincipalName, Value is null and ToString throws. The
                    // catch logs this, and the empty string is returned.
                    retuserPrinciplename = retDirEntry.Properties["userPrincipalName"].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(retuserPrinciplename);
            return retuserPrinciplename;
        }

        /// <summary>
        /// Finds an entry by its full distinguished name and returns null on a miss or an
        /// exception. Unlike the other lookups, it writes no entry or exit trace.
        /// </summary>
        public static DirectoryEntry GetUserDirectoryEntryFromDN(DirectoryEntry domainEntry, string DN)
        {
            DirectoryEntry retDirEntry = null;
            try
            {
                DirectorySearcher dSearcher = new DirectorySearcher(domainEntry);
                dSearcher.Filter = (string.Format("(distinguishedName={0})", EscapeLdapFilterValue(DN)));
                SearchResult result = dSearcher.FindOne();
                if (result != null)
                    retDirEntry = result.GetDirectoryEntry();
                else
                    Tracer.Log("Unable to find userDN in trust enteries.This is true for orphaned DC's");
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                Tracer.Log("This occurs because of windows bug 248992. User distinguished name contains {0} in the user DN", "\"/\"");
            }
            return retDirEntry;

        }

        /// <summary>
        /// Runs the same distinguished-name search as GetUserDirectoryEntryFromDN, here for the
        /// password policy object, and adds entry and exit tracing.
        /// </summary>
        public static DirectoryEntry GetPasswordPolicyDirectoryEntryFromDN(DirectoryEntry domainEntry, string DN)
        {
            Tracer.LogEntrace(domainEntry.Path, DN);
            DirectoryEntry retDirEntry = null;
            try
            {
                DirectorySearcher dSearcher = new DirectorySearcher(domainEntry);
                string filter = (string.Format("(distinguishedName={0})", EscapeLdapFilterValue(DN)));
                dSearcher.Filter = filter;
                SearchResult result = dSearcher.FindOne();
                if (result != null)
                    retDirEntry = result.GetDirectoryEntry();
                else
                    Tracer.Log("Unable to find Password Policy DN in trust enteries.This is true for orphaned DC's");
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                Tracer.Log("This occurs because of windows bug 248992. Password Policy distinguished name contains {0} in the user DN", "\"/\"");
            }
            Tracer.LogExit();
            return retDirEntry;

        }

        public static string GetLDAPPathFromDN(string disitinguishedName)
        {
            return ("LDAP://" + HandleSpecialCharactersInDN(disitinguishedName));
        }

        public static string HandleSpecialCharactersInDN(string distinguishedName)
        {
            // Only '/' is escaped. Any other escaping in the DN is left as given.
            return distinguishedName.Replace("/", "\\/");
        }

        /// <summary>
        /// Reports whether the user's memberOf list holds a group whose name is "Domain Admins",
        /// compared case-insensitively. Only the direct memberships that memberOf lists are
        /// checked, not nested ones.
        /// </summary>
        public static bool IsMemberOfDomainAdmin(DomainUtilities domainUtilities, string userName)
        {
            Tracer.LogEntrace(domainUtilities.domain.Name, userName);
            if (userName.Contains("\\"))
                userName = userName.Substring(userName.IndexOf("\\") + 1);
            else if (userName.Contains("@"))
                userName = userName.Substring(0, userName.IndexOf("@"));
            // Have a domain entry and if it is in Domain Admin's Group membership
            bool membershipAvailable = false;
            // The search starts from the directory entry returned by domainUtilities.domain.
            DirectoryEntry tempEntry = domainUtilities.domain.GetDirectoryEntry();
            DirectoryEntry directoryEntry;
            directoryEntry = GetDirectoryEntryFromUserName(tempEntry, userName);
            tempEntry.Dispose();
            if (directoryEntry != null)
                foreach (string group in directoryEntry.Properties["memberOf"])
                {
                    // Each group DN is reduced by ActiveDirectoryUtility.GetNameFromDN before it is
                    // compared.
                    string name = ActiveDirectoryUtility.GetNameFromDN(group);
                    if (name.Equals("Domain Admins", StringComparison.InvariantCultureIgnoreCase))
                    {
                        membershipAvailable = true;
                        // The first match settles the answer, so the loop stops there.
                        break;
                    }
                }
            Tracer.LogExit(membershipAvailable);
            return membershipAvailable;
        }

        /// <summary>
        /// Reads the first sAMAccountName value. If the attribute is missing, the [0] index throws,
        /// which is logged and gives an empty string.
        /// </summary>
        public static string GetSamAccountName(DirectoryEntry userDirectoryEntry)
        {
            string sAMAccountName = string.Empty;
            try
            {
                sAMAccountName = userDirectoryEntry.Properties["sAMAccountName"][0].ToString();
            }
            catch (Exception error)
            {
                Tracer.LogException(error);
            }
            return sAMAccountName;
        }

        /// <summary>
        /// Returns DateTime.MinValue when DirectoryEntryUtility gives no lockoutTime, so callers
        /// always get a value and must compare it against MinValue to detect the absent case.
        /// </summary>
        public static DateTime GetLockoutTimeFromUserEntry(DirectoryEntry userDirectoryEntry)
        {
            Tracer.LogEntrace(userDirectoryEntry.Path);
            DateTime retLockoutTime = DateTime.MinValue;
            DateTime? lockoutTime = DirectoryEntryUtility.GetDateTimeFromInterger8(userDirectoryEntry, "lockoutTime", true);
            if (lockoutTime.HasValue)
                retLockoutTime = lockoutTime.Value;
            Tracer.LogExit(retLockoutTime);
            return retLockoutTime;
        }

        public static bool IsAccountLocked(DirectoryEntry userDirectoryEntry)
        {
            bool isAccountLocked = false;
            try
            {
                // IsAccountLocked is read through ADSI with InvokeGet rather than from Properties.
                // Any failure is logged and reported as not locked.
                isAccountLocked = Convert.ToBoolean(userDirectoryEntry.InvokeGet("IsAccountLocked"));
            }
            catch (Exception error)
            {
                Tracer.LogException(error);
            }
            return isAccountLocked;
        }

        public static int GetADVersionFromDomainEntry(DirectoryEntry domainEntry)
        {
            Tracer.LogEntrace(domainEntry.Path);
            // Parses the first msDS-Behavior-Version value as an integer. A missing value or
            // non-numeric text throws to the caller, since there is no try block.
            int ADVersion = int.Parse(domainEntry.Properties["msDS-Behavior-Version"][0].ToString());
            Tracer.LogExit(ADVersion);
            return ADVersion;
        }

        /// <summary>
        /// A traced wrapper over DirectoryEntryUtility. A null from it, meaning no value, is passed
        /// through unchanged.
        /// </summary>
        public static TimeSpan? GetTimeSpanFromInteger8(DirectoryEntry directoryEntry, string propertyName)
        {
            Tracer.LogEntrace();
            TimeSpan? timeSpan = DirectoryEntryUtility.GetTimeSpanFromInteger8(directoryEntry, propertyName);
            Tracer.LogExit();
            return timeSpan;
        }

        /// <summary>
        /// A traced wrapper like GetTimeSpanFromInteger8. A null integer from DirectoryEntryUtility
        /// is returned as is.
        /// </summary>
        public static int? GetInteger(DirectoryEntry directoryEntry, string propertyName)
        {
            Tracer.LogEntrace(directoryEntry.Path, propertyName);
            int? retValue = DirectoryEntryUtility.GetInteger(directoryEntry, propertyName);
            Tracer.LogExit();
            return retValue;
        }

        /// <summary>
        /// True when at least one entry has the given sAMAccountName. A name that ends up empty
        /// returns false without searching, and search errors are not caught here.
        /// </summary>
        public static bool IsDomainUserAccount(DirectoryEntry domainEntry, string userName)
        {
            Tracer.LogEntrace(domainEntry.Name, userName);
            bool isValidUser = false;
            if (userName.Contains("\\"))
                userName = userName.Substring(userName.IndexOf("\\") + 1);
            else if (userName.Contains("@"))
                userName = userName.Substring(0, userName.IndexOf("@"));
            if (!string.IsNullOrEmpty(userName))
            {
                //Bind to user entry and find the user object in active directory
                DirectorySearcher directorySearcher = new DirectorySearcher(domainEntry);
                directorySearcher.Filter = (string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(userName)));
                // FindAll is used only for its Count.
                SearchResultCollection searchResult = directorySearcher.FindAll();
                if (searchResult.Count > 0)
                    isValidUser = true;
                searchResult.Dispose();
                directorySearcher.Dispose();
            }
            Tracer.LogExit(isValidUser);
            return isValidUser;
        }

        /// <summary>
        /// Unlike the other name lookups, the name is searched exactly as given, with no trimming
        /// around '\' or '@'. Returns the SID as text, or an empty string on a miss or a failure.
        /// </summary>
        public static string GetUserSid(DirectoryEntry domainEntry, string userName)
        {
            Tracer.LogEntrace(domainEntry.Path, userName);
            string sid = string.Empty;
            try
            {
                DirectorySearcher directorySearcher = new DirectorySearcher(domainEntry);
                directorySearcher.Filter = (string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(userName)));
                SearchResult result = directorySearcher.FindOne();
                if (result != null)
                    sid = DirectoryEntryUtility.GetActiveDirectoryValueAsString("objectSID", result.Properties["objectSid"]);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
            Tracer.LogExit(sid);
            return sid;
        }

        /// <summary>
        /// Replaces each character that has meaning in an LDAP filter value with a backslash and
        /// two hex digits, so "a(b)" becomes "a\28b\29". The backslash itself is escaped so that
        /// backslashes already in the value cannot start an escape. All other characters, including
        /// non-ASCII ones, are copied unchanged, and null is returned as null.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
                return null;
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }
    }

}
