using System.DirectoryServices.AccountManagement;

namespace ElreVan.Utilities
{
    /// <summary>Checks an account's password against its domain.</summary>
    public static class DomainUtility
    {
        public static bool IsADAuthenticatedUser(string userName, string domainName, string password)
        {
            using (var context = new PrincipalContext(ContextType.Domain, domainName))
                return context.ValidateCredentials(userName, password);
        }
    }
}
