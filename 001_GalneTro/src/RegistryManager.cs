/*
 * Holds numeric constants for registry and management calls: the predefined root-key handles,
 * flags selecting parts of a security descriptor, and uint return codes that callers compare a
 * call's result against. Nothing here keeps state.
 */
#region using
using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GalneTro
{
    #region public Enum baseKey
    /// <summary>
    /// The enum is backed by uint because every handle is at least 0x80000000, above int.MaxValue.
    /// </summary>
    public enum baseKey : uint
    {
        HKEY_CLASSES_ROOT = 0x80000000,
        HKEY_CURRENT_USER = 0x80000001,
        HKEY_LOCAL_MACHINE = 0x80000002,
        HKEY_USERS = 0x80000003,
        HKEY_CURRENT_CONFIG = 0x80000005
    }
    #endregion
    #region SECURITY_INFORMATION
    /// <summary>
    /// Bits combine with OR; OWNER_SECURITY_INFORMATION | DACL_SECURITY_INFORMATION is 0x5.
    /// </summary>
    [Flags]
    public enum SECURITY_INFORMATION : uint
    {
        OWNER_SECURITY_INFORMATION = 0x00000001,
        GROUP_SECURITY_INFORMATION = 0x00000002,
        DACL_SECURITY_INFORMATION = 0x00000004,
        SACL_SECURITY_INFORMATION = 0x00000008,
        UNPROTECTED_SACL_SECURITY_INFORMATION = 0x10000000,
        UNPROTECTED_DACL_SECURITY_INFORMATION = 0x20000000,
        PROTECTED_SACL_SECURITY_INFORMATION = 0x40000000,
        PROTECTED_DACL_SECURITY_INFORMATION = 0x80000000
    }
    #endregion
    #region ReturnValue
    /// <summary>
    /// Only Completed is 0; Started is 4096, and the failure codes run consecutively from 32768.
    /// </summary>
    internal static class ReturnCode
    {
        public const uint Completed = 0;
        public const uint Started = 4096;
        public const uint Failed = 32768;
        public const uint AccessDenied = 32769;
        public const uint NotSupported = 32770;
        public const uint Unknown = 32771;
        public const uint Timeout = 32772;
        public const uint InvalidParameter = 32773;
        public const uint SystemInUse = 32774;
        public const uint InvalidState = 32775;
        public const uint IncorrectDataType = 32776;
        public const uint SystemNotAvailable = 32777;
        public const uint OutofMemory = 32778;
    }
    #endregion
}
#endregion
