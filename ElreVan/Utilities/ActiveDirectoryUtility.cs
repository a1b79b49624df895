using System;
using System.Linq;

namespace ElreVan.Utilities
{
    /// <summary>Reads names out of distinguished names and LDAP paths.</summary>
    public static class ActiveDirectoryUtility
    {
        /// <summary>"CN=x,OU=y,DC=corp,DC=local" gives "corp.local".</summary>
        public static string GetDomainNameFromDN(string distinguishedName)
        {
            var parts = SplitDN(distinguishedName)
                .Where(p => p.StartsWith("DC=", StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Substring(3));
            return string.Join(".", parts);
        }

        /// <summary>The value of the first part: "CN=Domain Admins,CN=Users,…" gives "Domain Admins".</summary>
        public static string GetNameFromDN(string distinguishedName)
        {
            string first = SplitDN(distinguishedName).FirstOrDefault() ?? string.Empty;
            int equals = first.IndexOf('=');
            return (equals < 0 ? first : first.Substring(equals + 1)).Replace("\\,", ",");
        }

        /// <summary>"LDAP://server/CN=…" gives "CN=…"; the credentials are for a server that must be asked.</summary>
        public static string GetDNFromLDAPPath(string ldapPath, string userName, string password)
        {
            if (string.IsNullOrEmpty(ldapPath))
                return string.Empty;
            string path = ldapPath;
            int scheme = path.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
                path = path.Substring(scheme + 3);
            int slash = path.IndexOf('/');
            if (slash >= 0 && !path.Substring(0, slash).Contains("="))
                path = path.Substring(slash + 1);
            return path;
        }

        private static string[] SplitDN(string distinguishedName)
        {
            if (string.IsNullOrEmpty(distinguishedName))
                return new string[0];
            return System.Text.RegularExpressions.Regex.Split(distinguishedName, @"(?<!\\),").Select(p => p.Trim()).ToArray();
        }
    }
}
