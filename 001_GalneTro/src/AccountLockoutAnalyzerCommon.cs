using System;
using System.Collections.Generic;

namespace GalneTro
{
    /// <summary>Texts shared by the lockout analysis.</summary>
    public static class AccountLockoutAnalyzerCommon
    {
        /// <summary>The message shown for each reason a logon failed.</summary>
        public static readonly IDictionary<LogonFailureReason, string> dictLogonFailureMessage = new Dictionary<LogonFailureReason, string>
        {
            { LogonFailureReason.UserNameNotExist, "The user name does not exist." },
            { LogonFailureReason.UserNameCorrectPasswordWrong, "The user name is correct but the password is wrong." },
            { LogonFailureReason.UnKnownUserNameOrBadPassword, "Unknown user name or bad password." },
            { LogonFailureReason.UserLockedOut, "The account is locked out." },
            { LogonFailureReason.AccountDisabled, "The account is disabled." },
            { LogonFailureReason.UserLogonTimeRestriction, "The user tried to log on outside the permitted hours." },
            { LogonFailureReason.WorkStationRestriction, "The user is not allowed to log on at this workstation." },
            { LogonFailureReason.AccountExpired, "The account has expired." },
            { LogonFailureReason.PasswordExpired, "The password has expired." },
            { LogonFailureReason.DCAndComputerOutOfSync, "The clocks of the domain controller and the computer are out of sync." },
            { LogonFailureReason.UserChangePasswordAtNextLogon, "The user must change the password at next logon." },
            { LogonFailureReason.WindowsBug, "A known Windows fault caused the failure." },
            { LogonFailureReason.NoLogonRightAtThisMachine, "The user has no logon right at this machine." },
            { LogonFailureReason.NotFound, "The reason was not found." },
        };
    }
}
