using System;
using System.DirectoryServices;
using System.Runtime.CompilerServices;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;
using GalneTro;

namespace AccountLockoutNotifier
{
    /// <summary>Binds to the scope's domain on one named DC, so that the DC's own (unreplicated) values are read.</summary>
    public static class ScopeDetailADBinder
    {
        /// <summary>The domain's entry on dcName with the scope's credentials; null when the bind fails.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DirectoryEntry GetDirectoryEntryByServerBind(string dcName, ScopeDetails scopeDetails)
        {
            Tracer.LogEntrace(dcName, scopeDetails.DomainName);
            string path = "LDAP://" + dcName + (string.IsNullOrEmpty(scopeDetails.DomainDN) ? string.Empty : "/" + scopeDetails.DomainDN);
            DirectoryEntry entry = null;
            try
            {
                if (string.IsNullOrEmpty(scopeDetails.UserName))
                    entry = new DirectoryEntry(path, null, null, AuthenticationTypes.ServerBind | AuthenticationTypes.Secure);
                else
                    entry = new DirectoryEntry(path, scopeDetails.UserName,
                        SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password), AuthenticationTypes.ServerBind | AuthenticationTypes.Secure);
                // Forces the bind, so a failure shows here and not at the caller's search.
                entry.RefreshCache();
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                if (entry != null)
                    entry.Dispose();
                entry = null;
            }
            Tracer.LogExit(entry != null);
            return entry;
        }
    }
}
