namespace ElreVanConstants
{
    /// <summary>The setup's own files, copied to a backup folder before an uninstall runs from there.</summary>
    public static class Constants
    {
        /// <summary>Expanded with Environment.ExpandEnvironmentVariables; joined with the platform's separator.</summary>
        public static readonly string ALAProgramFilesLocation = System.IO.Path.Combine("%ProgramFiles%", "ElreVanTechnologies");
        public const string BackUpSetupFilesFolderName = "ALASetupFiles";
        public const string ALASetupExeName = "ALASetup.exe";
        public const string strUnZipExeName = "UnZip.exe";
        public const string strUnZipConfigName = "UnZip.exe.config";
        public const string strICSharpCodeZIpName = "ICSharpCode.SharpZipLib.dll";
        public const string GalneTroDLLName = "GalneTro.dll";
        public const string ElreVanAccountLockoutAnalyzerServiceDLLName = "ElreVan.dll";
    }
}
