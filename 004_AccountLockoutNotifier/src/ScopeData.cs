/*
 * Reads Active Directory objects and flattens each one into a single string of fields joined by
 * Constants.ClientSideFieldSeprators. Domain and child-object results carry five fields in a fixed
 * order: class, GUID, description, name and displayName. User results carry three:
 * userPrincipalName, sAMAccountName and displayName. Optional attributes that are missing become
 * empty strings, but name and sAMAccountName are indexed directly, so an object without them
 * throws. Child listing and keyword search both build an OR of escaped objectCategory clauses from
 * a comma-separated list and share LoadSearchedObjectDetails, which also drops ntdsdsa entries.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Text;
using ElreVan.DirectoryServices;
using GalneTro;
using ElreVan.Utilities;
using System.Runtime.CompilerServices;

namespace AccountLockoutNotifier
{
    public class ScopeData
    {
        #region retrieval of information of root scopes
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRootScopeDetails()
        {
            // Field positions matter: whatever splits this string on the separator reads fields by
            // index, so the order must stay in step with LoadSearchedObjectDetails.
            String[] arr = new String[5];
            //==================currently need only domain name for OU lockout tool=============
            DirectoryEntry de;
            // The domain is the current one for the process's security context.
            de = Domain.GetCurrentDomain().GetDirectoryEntry();

            // The class field is always domainDNS here, not read from the object's objectClass.
            arr[0] = ObjectType.domainDNS.ToString();

            arr[1] = GetGuid(de);

            if (de.Properties["description"].Value != null)
                arr[2] = de.Properties["description"].Value.ToString();
            else
                arr[2] = string.Empty;


            // There is no null check here, so a missing name makes ToString throw.
            arr[3] = de.Properties["name"].Value.ToString();


            if (de.Properties["displayName"].Value != null)
                arr[4] = de.Properties["displayName"].Value.ToString();
            else
                arr[4] = string.Empty;

            return String.Join(Constants.ClientSideFieldSeprators, arr);
        }
        #endregion

        #region retrieval of information of OUs
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetChildObjectsDetails(string guID, string objectTypes)
        {
            string oBJCategory = string.Empty;

            // The parent is bound directly by its GUID using the <GUID=...> form of the LDAP path.
            using (DirectoryEntry parentDE = new DirectoryEntry("LDAP://<GUID=" + guID + ">"))
            {
                // For example, "organizationalUnit,container" becomes
                // "(objectCategory=organizationalUnit)(objectCategory=container)". An empty
                // objectTypes gives a single "(objectCategory=)" clause.
                string[] chiledDetailsSearcher = objectTypes.Split(',');
                foreach (string loopChildDetailsSearcher in chiledDetailsSearcher)
                    oBJCategory = oBJCategory + "(objectCategory=" + EscapeLdapFilterValue(loopChildDetailsSearcher) + ")";

                string filter = "(| " + oBJCategory + ")";

                // OneLevel returns only the direct children of the parent, not deeper descendants.
                DirectorySearcher searcher = new DirectorySearcher(parentDE, filter, Constants.PropertiesToLoad)
                {
                    SearchScope = SearchScope.OneLevel
                }; 

                // The searcher is disposed inside LoadSearchedObjectDetails, and parentDE is
                // disposed after it returns.
                return LoadSearchedObjectDetails(searcher);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<string> LoadSearchedObjectDetails(DirectorySearcher searcher)
        {
            List<string> lst = new List<string>();
            // A nonzero PageSize turns on paged searching, so results past the server's size limit
            // are still returned. With caching off, results are not kept after being enumerated.
            searcher.PageSize = 10000;
            searcher.CacheResults = false;

            // Both the searcher passed in and its result collection are disposed here, so callers
            // must not reuse the searcher.
            using (searcher)
            using (SearchResultCollection results = searcher.FindAll())
            foreach (SearchResult entry in results)
            {
                string[] arr = new string[5];
                // The class field uses the last ';'-separated objectClass value, unlike the fixed
                // domainDNS in GetRootScopeDetails.
                arr[0] = GetObjectClass(entry);
                arr[1] = GetGuid(entry);

                if (entry.Properties.Contains("description"))
                    arr[2] = entry.Properties["description"][0].ToString();
                else
                    arr[2] = string.Empty;

                arr[3] = entry.Properties["name"][0].ToString();


                if (entry.Properties.Contains("displayName"))
                    arr[4] = entry.Properties["displayName"][0].ToString();
                else
                    arr[4] = string.Empty;

                // Entries whose class is ntdsdsa, compared case-insensitively, are left out of the
                // returned list.
                if (!String.Equals(arr[0],"ntdsdsa",StringComparison.InvariantCultureIgnoreCase)){
                    string entryDetails1 = String.Join(Constants.ClientSideFieldSeprators, arr);
                    lst.Add(entryDetails1);
                }
            }
            return lst;
        }
        #endregion

        #region retrieval of information of Users
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUserDetailsFromGuid(string userGuid)
        {
            String[] arr1 = new String[3];

            using (DirectoryEntry entry = new DirectoryEntry("LDAP://<GUID=" + userGuid + ">"))
            {
                if (entry.Properties.Contains("userPrincipalName"))
                    arr1[0] = entry.Properties["userPrincipalName"][0].ToString();
                else
                    arr1[0] = string.Empty;

                // sAMAccountName is required; a missing value throws instead of becoming empty.
                arr1[1] = entry.Properties["sAMAccountName"][0].ToString();

                if (entry.Properties.Contains("displayName"))
                    arr1[2] = entry.Properties["displayName"][0].ToString();
                else
                    arr1[2] = string.Empty;
            }

            return String.Join(Constants.ClientSideFieldSeprators, arr1);
        }

        #endregion


        #region utility function

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetGuid(object entryOrSearchResult)
        {
            // An argument that is neither a DirectoryEntry nor a SearchResult returns an empty
            // string.
            string guID = string.Empty;
            byte[] guidbytes = null;

            if (entryOrSearchResult is DirectoryEntry)
            {
                DirectoryEntry de = (DirectoryEntry)entryOrSearchResult;
                guidbytes = de.Properties["ObjectGUID"][0] as byte[];
                // The 16 raw bytes become a Guid, and ToString gives the default hyphenated
                // lowercase form that GetChildObjectsDetails and GetUserDetailsFromGuid accept
                // back.
                guID = new Guid(guidbytes).ToString();
            }
            else if (entryOrSearchResult is SearchResult)
            {
                SearchResult res = (SearchResult)entryOrSearchResult;
                guidbytes = res.Properties["ObjectGUID"][0] as byte[];
                guID = new Guid(guidbytes).ToString();
            }

            return guID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetObjectClass(object entryOrSearchResult)
        {
            string objectClass = string.Empty;
            string[] objectClassArray;
            if (entryOrSearchResult is DirectoryEntry)
            {
                DirectoryEntry de = (DirectoryEntry)entryOrSearchResult;
                objectClassArray = DirectoryEntryUtility.GetActiveDirectoryValueAsString("Generic", de.Properties["objectClass"].Value).Split(new char[] { ';' });
                // For example, "top;organizationalUnit" splits into two items and yields
                // "organizationalUnit".
                objectClass = objectClassArray[objectClassArray.Length - 1];
            }
            else if (entryOrSearchResult is SearchResult)
            {
                SearchResult res = (SearchResult)entryOrSearchResult;
                // Unlike the DirectoryEntry branch, the whole property collection is passed rather
                // than its Value.
                objectClassArray = DirectoryEntryUtility.GetActiveDirectoryValueAsString("Generic", res.Properties["objectClass"]).Split(new char[] { ';' });
                objectClass = objectClassArray[objectClassArray.Length - 1];
            }
            return objectClass;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> SearchResults(string objectTypes, string keyword)
        {
            // No scope is set, so DirectorySearcher's default subtree scope searches the whole
            // current domain.
            DirectoryEntry de = Domain.GetCurrentDomain().GetDirectoryEntry();
            string oBJCategory = string.Empty;
            string[] chiledDetailsSearcher = objectTypes.Split(',');
            foreach (string loopChildDetailsSearcher in chiledDetailsSearcher)
                oBJCategory = oBJCategory + "(objectCategory=" + EscapeLdapFilterValue(loopChildDetailsSearcher) + ")";

            string safeKeyword = EscapeLdapFilterValue(keyword);
            // The keyword matches as a substring of name, description or displayName. For example,
            // keyword "a(b" becomes "a\28b" and gives "(name=*a\28b*)".
            string filter = "(&(| " + oBJCategory + ")(| (name=*" + safeKeyword + "*)  ( description=*" + safeKeyword + "*)   (displayName=*" + safeKeyword + "*) ))";
            DirectorySearcher searcher = new DirectorySearcher(de, filter, Constants.PropertiesToLoad);

            return LoadSearchedObjectDetails(searcher);
        }

        /// <summary>
        /// Backslash, parentheses and NUL become \5c, \28, \29 and \00; "R&amp;D (East)" becomes
        /// "R&amp;D \28East\29". The asterisk is not escaped, so it stays a wildcard. Null or empty
        /// input is returned unchanged.
        /// </summary>
        static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
        #endregion 
    }
}
