namespace LanreVik
{
    /// <summary>Session keys written at sign-in and read by BasePage and the pages.</summary>
    public static class SessionInfoSettings
    {
        public const string UserName = "LoginDomainUserName";
        public const string ValidateLicense = GalneTro.Constants.SessionIsValidLicense;
        public const string IsTrial = GalneTro.Constants.SessionIsTrialLicense;
        public const string ExpiryDate = "ExpiryDate";
        public const string bIsLicenseExpired = "bIsLicenseExpired";
        public const string CurrentReferringUrl = "JourneyPage";
        public const string DomainLoggedIn = GalneTro.Constants.SessionSelectedScopeDomainName;
    }

    /// <summary>Session keys of the logon failure page.</summary>
    public static class SessionKeys
    {
        public const string gKeyItemIndexUserNames = GalneTro.Constants.Session_NestedReasonDetailTable;
        public const string gKeyItemIndexSourceMachineNames = "ItemIndexSourceMachineNames";
    }

    /// <summary>Indexes of the Main master's tabs that are not audit types.</summary>
    public static class TabTypeConstants
    {
        public const int Misc = 4;
    }

    /// <summary>IDs of the mail server page's controls, the keys of its help messages.</summary>
    public enum ControlIDs
    {
        tbMailServer,
        tbPortAddress,
        tbTimeOut,
        tbUserName,
        tbPassword,
        cbUseSSL,
        cbHighPriority,
        btnTestSettings,
        btnSaveSettings
    }

    /// <summary>Results of the mail server page; {0} is the service's message.</summary>
    public static class ErrorMessages
    {
        public const string MAIL_SERVERSETTINGS_TEST_FAILED = "The test mail could not be sent. {0}";
        public const string MAIL_SERVERSETTINGS_STORE_SUCCESS = "The mail server settings were saved. {0}";
        public const string MAIL_SERVERSETTINGS_STORE_FAILED = "The mail server settings could not be saved. {0}";
    }
}
