namespace ElreVan.ElreVanSystem.Configuration.Install
{
    /// <summary>The name the lockout service is registered under with the service control manager.</summary>
    public static class ServiceInformation
    {
        public const string SeriviceName = ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerServiceName;
    }
}
