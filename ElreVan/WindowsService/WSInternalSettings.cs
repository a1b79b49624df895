namespace ElreVan.WindowsService
{
    /// <summary>How the lockout service is known: its service name (the name the service gives itself; also the default web alias) and its display name.</summary>
    public static class WSInternalSettings
    {
        public const string AccountLockoutAnalyzerServiceName = "ElreVanAccountLockoutNotifier";
        public const string AccountLockoutAnalyzerDisplayName = "Calsara ElreVan Account Lockout Analyzer";
    }
}
