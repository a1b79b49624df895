namespace AccountLockoutNotifier
{
    /// <summary>Names the service's DC-settings jobs log their errors under, and the parts of a DC bind.</summary>
    public static class SchedulerConstants
    {
        public const string ERROR_INSERT_DC_SETTINGS_INITIAL = "InitialUpdationOfDCSettings";
        public const string ERROR_GET_DCS_TO_QUERY = "GetDomainControllersToUse";
        public const string ERROR_GET_DCS_TO_NOT_QUERY = "GetNotToUseDomainController";
        /// <summary>Read after a bind to force it: a bind to a DC lands on the domain's head, whose DN names the naming context.</summary>
        public const string NAMING_CONTEXT = "distinguishedName";
        /// <summary>Joins user and domain into a user principal name, user@domain.</summary>
        public const string NETBIOS_NAME_FORMAT = "@";
    }

    /// <summary>Texts shown after a domain controller test; {0} is the DC's name.</summary>
    public static class ErrorPopup
    {
        public const string ERROR_TEST_DC_SUCCESS = "Connected to the domain controller {0}.";
        public const string ERROR_TEST_DC_UNSUCCESS = "Could not connect to the domain controller {0}: ";
    }
}
