namespace ElreVan.Utilities
{
    /// <summary>Keys of the SQL Server details that the setup's SQL page hands to the install.</summary>
    public static class AppConfiguration
    {
        public const string sqlServerKey = "ServerName";
        public const string sqlUserNameKey = "UserName";
        public const string sqlPasswordKey = "Password";
    }
}
