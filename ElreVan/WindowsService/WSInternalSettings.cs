namespace ElreVan.WindowsService
{
    /// <summary>How the lockout service is known: its service name (also the default web alias) and its display name.</summary>
    public static class WSInternalSettings
    {
        public const string AccountLockoutAnalyzerServiceName = "ADLockOutAlertHub";
        public const string AccountLockoutAnalyzerDisplayName = "Calsara ElreVan Account Lockout Analyzer";
    }
}
