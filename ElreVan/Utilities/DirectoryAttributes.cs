namespace ElreVan.Utilities
{
    /// <summary>LDAP attribute names read from directory entries.</summary>
    public static class DirectoryAttributes
    {
        /// <summary>
        /// Read from the domain's own entry (the head of its naming context), where the naming
        /// context's DN is the entry's distinguishedName; defaultNamingContext exists only on RootDSE.
        /// </summary>
        public const string DefaultNamingContext = "distinguishedName";
    }
}
