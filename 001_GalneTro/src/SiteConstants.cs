namespace GalneTro
{
    /// <summary>Session keys, command names and control IDs that the admin site's pages share.</summary>
    public partial class Constants
    {
        // Session keys. Where pages write and read one value under several names, the names share one key.
        public const string domainname = "selectedScopedomainName";
        public const string SessionSelectedScopeDomainName = "selectedScopedomainName";
        public const string SELECTED_DOMAIN_NAME = "selectedScopedomainName";
        public const string SessionIsValidLicense = "License";
        public const string SessionIsTrialLicense = "IsTrialLicense";
        public const string SessionLockedAccountUsername = "LockedAccountUsername";
        public const string SessionLockedAccountItemID = "LockedAccountItemID";
        public const string SessionAnalyzingItemIndex = "AnalyzingItemIndex";
        public const string SessionAdditionalFailureInformation = "AdditionalFailureInformation";
        public const string SessionDCOrClientMachineNames = "DCOrClientMachineNames";
        public const string Session_NestedReasonDetailTable = "NestedReasonDetailTable";
        public const string MISSING_PERMISSION_DT = "operationtestumresult";
        public const string SCOPE_DETAIL = "scopedetail";
        public const string selectedAuditType = "selectedAuditType";
        public const string gridObjectID = "selectedAuditType";
        public const string gridTableName = "selectedAuditType";
        public const string ajaxControlID = "ajaxControlID";
        public const string selectedScope = "SelectedScope";
        public const string USER_ID = "LoginDomainUserName";
        public const string PossibleSourcesTable = "PossibleSourcesTable";
        public const string LastNFailuresTable = "LastNFailuresTable";

        // Grid commands, toolbar values and the IDs and tab texts of the locked-account grid's nested view.
        public const string Analyze = "Analyze";
        public const string Expand = "ExpandCollapse";
        public const string Refresh = "Refresh";
        public const string RefreshLockoutReport = "RefreshLockoutReport";
        public const string MarkFirstLoad = "1";
        public const string ParentTabStrip = "rtsParent";
        public const string ChildTabStrip = "rtsChild";
        public const string PossibleLockoutSource = "Possible Lockout Sources";
        public const string LastUpdatedFailures = "Last Updated Failures";
        public const string TimeStamp = "Generated at {0}";

        // Columns of the pre-authentication failure table and of the reason rows beneath it.
        public const string ColumnIndex = "ItemIndex";
        public const string ColumnName = "UserName";
        public const string ColumnMachine = "SourceAddress";
        public const string Column_LogIndex = "LogIndex";
        public const string Column_UserName = "UserName";
        public const string Column_LogonFailureReason = "LogonFailureReason";

        public const string aaa = "aaa";
        public const string ProductNameClient = "ElreVan Account Lockout Analyzer";
        public const string ScopeUpdatingMsg = "The scope is being updated.";

        /// <summary>The built-in administrator of the trial, as "name|password".</summary>
        public static string GetDefaultAdmin()
        {
            return "admin|admin";
        }
    }

    public partial class CommonVariableConstants
    {
        // Column names of the locked-account tables and the session keys of the unlock list.
        public const string LockedAccountsTable = "LockedAccountsTable";
        public const string UnlockUsers = "userlist";
        public const string ID = "lID";
        public const string UserName = "Account Name";
        public const string SamAccountName = "Account Name";
        public const string Source = "Source";
        public const string Reason = "Reason";
        public const string FailureTime = "Failure Time";
        public const string SourceTargetMachine = "Source/Target Machine";
        public const string GeneratedTime = "lblGenerated";
    }
}
