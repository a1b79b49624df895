namespace ElreVan.Common
{
    /// <summary>Names shared by the maker's code: the install folder, the service-logon right, the account separator.</summary>
    public static class Constants
    {
        public const string BackSlashString = "\\";
        /// <summary>The LSA right "Log on as a service".</summary>
        public const string SE_SERVICE_LOGON = "SeServiceLogonRight";
        /// <summary>The folder the product is installed in, under the root the user chooses.</summary>
        public const string QUABERIODirectoryFileName = "QUABERIO";
    }

    /// <summary>The folders of an install, under its QUABERIO folder.</summary>
    public static class AppFolderList
    {
        public const string WindowsFiles = "WindowsServiceFiles";
        public const string AccountLockoutAnalyzerWeb = "WebServiceFiles";
    }

    /// <summary>The files of an install, in their AppFolderList folder.</summary>
    public static class AppFileList
    {
        /// <summary>The service's executable, in AppFolderList.WindowsFiles.</summary>
        public const string ElreVanAccountLockoutAnalyzerService = "AccountLockoutNotifier.exe";
    }
}
