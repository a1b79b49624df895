/*
 * Declares the enums the rest of the program exchanges, with no methods or state. Where a member
 * has an explicit value, that integer stays fixed even if members are reordered. Most enums end in
 * NotFound or None. Those fallback members do not always have the value 0, and 0 is what an unset
 * field holds.
 */
#region Using

using System;

using System.Management;
using Microsoft.Win32;
using System.DirectoryServices;

using System.ServiceProcess;
#endregion

namespace GalneTro
{
    #region OperatingSystemType Enum

    /// <summary>
    /// Members have no explicit values, so they number 0 to 9 in order; NotFound is 5, and
    /// inserting a member above it shifts its value. Windows2008_R2 and later follow it.
    /// </summary>
    public enum OSType
    {
        Server2003,
        Server2008,
        WindowsXP,
        WindowsVista,
        Windows7,
        NotFound,
        Windows2008_R2, Windows8_10, Windows2012_R2, Windows10_0
    }

    #endregion

    #region AccountLockoutReason Enum

    /// <summary>
    /// Implicit values run 0 to 9 in declaration order: Logon is 0 and NotFound is 9.
    /// </summary>
    public enum AccountLockoutReason
    {
        Logon,
        NetworkShare,
        Scheduler,
        Service,
        Unlock,
        NetworkClearContext,
        NewCredentials,
        RemoteInteractive,
        CachedInteractive,
        NotFound
    }

    #endregion

    #region LogonFailureReason Enum

    /// <summary>
    /// Values run 0 to 13 without gaps; casting an int outside that range still succeeds but yields
    /// a value that names no member.
    /// </summary>
    public enum LogonFailureReason
    {
        UserNameNotExist = 0,
        UserNameCorrectPasswordWrong = 1,
        UnKnownUserNameOrBadPassword = 2,
        UserLockedOut = 3,
        AccountDisabled = 4,
        UserLogonTimeRestriction = 5,
        WorkStationRestriction = 6,
        AccountExpired = 7,
        PasswordExpired = 8,
        DCAndComputerOutOfSync = 9,
        UserChangePasswordAtNextLogon = 10,
        WindowsBug = 11,
        NoLogonRightAtThisMachine = 12,
        NotFound = 13
    }

    #endregion

    #region UnlockType Enum

    /// <summary>
    /// None is 4, not 0, so default(UnlockType) and any zeroed field read as AutomaticUnlockEnabled
    /// rather than None.
    /// </summary>
    public enum UnlockType
    {
        AutomaticUnlockEnabled = 0,
        FromAdministratorInput = 1,
        AutomaticallyUnlocked = 2,
        UnlockedByTool = 3,
        None = 4
    }

    #endregion

    #region AuditType Enum

    public enum AuditType
    {
        Lockout = 0,
        Unlock = 1,
        MailNotifyFailure = 2
    }

    #endregion

    #region FileType Enum

    public enum FileType
    {
        EXPORT = 0,
        EXCEL = 1,
        CSV = 2,
        PDF = 3,
        WORD = 4,
        HTML = 5,
        MHTML = 6
    }

    #endregion

    #region AccountStatus Enum

    /// <summary>
    /// AccountLocked is 0, so an unassigned AccountStatus reads as locked.
    /// </summary>
    public enum AccountStatus
    {
        AccountLocked = 0,
        AccountUnlocked = 1
    }

    #endregion

    #region LicenseStatus Enum

    /// <summary>
    /// The five states after None recur in ServiceCodes, where a product state and a support state
    /// are combined into a single code.
    /// </summary>
    public enum LicenseStatus
    {
        None = 0,
        Live = 1,
        SoonToExpire = 2,
        Expired = 3,
        ExpiredAndFutured = 4,
        Futured = 5
    }

    #endregion

    #region ClientReasonFoundType Enum

    /// <summary>
    /// None is 6, so the default value is msgSecurityLogNotAvlble, not None.
    /// </summary>
    public enum ClientReasonFoundType
    {
        msgSecurityLogNotAvlble = 0,
        NotDomainUserAccount = 1,
        msgUsrNotHavPermissionToReadEventLogs = 2,
        msgNotAbleToContactSourceMacine = 3,
        Processing = 4,
        Reason = 5,
        None = 6
    }

    #endregion

    #region Servicecodes Enum

    /// <summary>
    /// Number the states Still, SoonToExpire, Expired, ExpiredAndFutured, Futured from 1 to 5, as
    /// LicenseStatus does. A product-only code is then P + 3. A product-and-support code is 5P + S
    /// + 3. For example, product Expired (3) with support SoonToExpire (2) gives 15 + 2 + 3 = 20.
    /// </summary>
    public enum ServiceCodes
    {
        None = 0,

        TrialLicense = 1,
        ValidLicense = 2,
        InvalidLicense = 3,

        /// <summary>
        /// Product-only codes run 4 to 8.
        /// </summary>
        ProductLicenseStill = 4,
        ProductLicenseSoonToExpire = 5,
        ProductLicenseExpired = 6,
        ProductLicenseExpiredAndFutured = 7,
        ProductLicenseFutured = 8,

        /// <summary>
        /// Pairs run 9 to 33 in five blocks of five, one block per product state, with the support
        /// state varying inside each block.
        /// </summary>
        ProductLicenseStillAndSupportLicenseStill = 9,
        ProductLicenseStillAndSupportLicenseSoonToExpire = 10,
        ProductLicenseStillAndSupportLicenseExpired = 11,
        ProductLicenseStillAndSupportLicenseExpiredAndFutured = 12,
        ProductLicenseStillAndSupportLicenseFutured = 13,

        ProductLicenseSoonToExpireAndSupportLicenseStill = 14,
        ProductLicenseSoonToExpireAndSupportLicenseSoonToExpire = 15,
        ProductLicenseSoonToExpireAndSupportLicenseExpired = 16,
        ProductLicenseSoonToExpireAndSupportLicenseExpiredAndFutured = 17,
        ProductLicenseSoonToExpireAndSupportLicenseFutured = 18,

        ProductLicenseExpiredAndSuppotLicenseStill = 19,
        ProductLicenseExpiredAndSuppotLicenseSoonToExpire = 20,
        ProductLicenseExpiredAndSuppotLicenseExpired = 21,
        ProductLicenseExpiredAndSuppotLicenseExpiredAndFutured = 22,
        ProductLicenseExpiredAndSuppotLicenseFutured = 23,

        ProductLicenseExpiredAndFuturedAndSupportLicenseStill = 24,
        ProductLicenseExpiredAndFuturedAndSupportLicenseSoonToExpire = 25,
        ProductLicenseExpiredAndFuturedAndSupportLicenseExpired = 26,
        ProductLicenseExpiredAndFuturedAndSupportLicenseExpiredAndFutured = 27,
        ProductLicenseExpiredAndFuturedAndSupportLicenseFutured = 28,

        ProductLicenseFuturedAndSupportLicenseStill = 29,
        ProductLicenseFuturedAndSupportLicenseSoonToExpire = 30,
        ProductLicenseFuturedAndSupportLicenseExpired = 31,
        ProductLicenseFuturedAndSupportLicenseExpiredAndFutured = 32,
        ProductLicenseFuturedAndSupportLicenseFutured = 33,
        Basic_Success = 34,
        AccGde_Success = 35,
        LicFile_WrongProductPrefix = 36,
        LicFile_WrongCheckSum = 37,
        Expired = 38,
        TrialPeriod_Success = 39,
        ERP_AccGde_Success = 40,
        ERP_DmaAdv_Success = 41,
        ERP_LicEvl_Success = 42,
        Standard_Success = 43,
        SA_Success = 44,
        OU_Success = 45,
        Grp_Success = 46,
        Usr_Success = 47,
        Apcon_Success = 48,
        AC_Norm_Success = 49,
        AC_Norm_Eval = 50,
        Gov_OU_EVAl_Success = 51,
        Gov_Group_EVAl_Success = 52,
        Gov_User_EVAl_Success = 53,
        ERP_Gov_AdHoc_DmaAdv_Eval = 54,
        ERP_Gov_AdHoc_LicEvl_Success = 55
    }

    #endregion

    #region ObjectType Enum

    /// <summary>
    /// Member names are lower-case as written; ToString() returns them unchanged, for example
    /// organizationalUnit, with values 0 to 3.
    /// </summary>
    public enum ObjectType
    {
        user,
        organizationalUnit,
        group,
        domainDNS
    }

    #endregion
}
