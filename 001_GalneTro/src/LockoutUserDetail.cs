/*
 * Plain data records passed between the tool's parts: details of a locked account, a user to
 * unlock, an event payload that pairs an inserted row id with a lockout detail, a logon failure,
 * and a failed mail notification. They hold only public fields and no logic, and the classes
 * marked [Serializable] can go through the runtime's serializers.
 */
using System;
using ElreVan.Utilities;
using System.DirectoryServices;
using System.Management;
using System.Runtime.CompilerServices;
using System.ServiceProcess;

namespace GalneTro
{
    [Serializable]
    public class LockoutUserDetail
    {
        /// <summary>
        /// Defaults to -1 until an id is assigned.
        /// </summary>
        public long lockedItemId = -1;
        public string domainName = null;
        public string samAccountName = null;
        public string displayName = null;
        public string distinguisedName = null;
        /// <summary>
        /// The nullable fields stay null when a value was not read, instead of holding a default
        /// such as DateTime.MinValue.
        /// </summary>
        public DateTime? lockoutTime = null;
        public int?      lockoutDuration = null;
        public int?      lockoutThreshold = null;
        public TimeSpan? timeRemainingToUnlock = null;
        public string dcName = null;
        public string siteName = null;
        public string unlockType = null;
        public DateTime? unlockTime = null;
    }

    public class UnlockuserDetail
    {
        public string domainName = null;
        public string samAccountName = null;
    }

    public class LockedAccountInformationArgs 
    {
        public long insertedRowID = -1;
        public LockoutUserDetail lockoutUserDetail = null;
        public ScopeDetails scopeDetails = null;
    }

    [Serializable]
    public class LogonFailureDetail
    {
        public DateTime failureTime;
        public string reason;
        public string SourceMachineName;
    }

    [Serializable]
    public class MailNotificationFailureDetail 
    {
        public string userName = null;
        public DateTime lockoutTime;
        public string failureDetails = null;
    }
}
