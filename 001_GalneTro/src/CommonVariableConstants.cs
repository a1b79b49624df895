/*
 * Groups the constants used across the tool: the remoting endpoint, LDAP attribute names, security
 * event ID lists split by server generation, status texts, message and grid captions, license
 * setting keys and web session variable names. Callers choose an event ID array by the target's
 * generation, or use the combined arrays that are the union of the per-generation DC arrays. The
 * index constants fix the column positions in scope row data. Const members are compiled into the
 * assemblies that use them, so changing one requires rebuilding those assemblies. Static readonly
 * members and the arrays are read at run time, and the arrays are mutable and shared by all
 * callers.
 */
using System;
using System.Diagnostics;


namespace GalneTro
{
    public partial class CommonVariableConstants
    {
        /// <summary>
        /// local host constants
        /// </summary>
        public const int defaultPortNum = 8090;
        /// <summary>
        /// Repeats port 8090 literally, so changing defaultPortNum does not change this URL; the
        /// two must be edited together.
        /// </summary>
        public const string localHostPath = "tcp://localhost:8090";

        /// <summary>
        /// EventAnalyzer.REM: Remoting
        /// </summary>
        public const string EventAnalyzer_REM = "EventAnalyzer.rem";

        /// <summary>
        /// Read when the type is initialized to build msgNotAbleToContactSourceMacine, so that
        /// message carries this name twice.
        /// </summary>
        public const string ProductName = "ElreVan Account Lockout Tool";

        /// <summary>
        /// LDAP constants
        /// </summary>
        public const string LdapProperty_Name = "name";
        public const string LdapProperty_operatingsystem = "operatingsystem";
        public const string LdapProperty_DistinguishedName = "distinguishedname";
        public const string LdapProperty_SamAccountName = "samaccountname";
        public const string LdapProperty_DisplayName = "displayName";
        public const string LdapProperty_PwdLastset = "pwdLastSet";
        public const string LdapProperty_ObjectClass = "objectclass";

        public const string user = "user";



        public const string keyword_SecurityLog = "Security";
        /// <summary>
        /// The escaped backslashes give the WMI namespace path \root\cimv2.
        /// </summary>
        public const string wmi_EventNameSpace = "\\root\\cimv2";

        /// <summary>
        /// Held as strings, unlike the Int32 lockout IDs below, so these lists are compared as
        /// text; each server2008_/server2003_ pair fills the same role for the two generations.
        /// </summary>
        public static string[] server2008_ClientLogonEventIDs = { "4624" };
        public static string[] server2003_ClientLogonEventIDs = { "528", "540", "552", "680", "681", "682", "683", "684" };
        public static string[] server2008_DCLogonEventIDs = { "4771", "4776" };
        public static string[] server2003_DCLogonEventIDs = { "672", "676" };
        public static string[] server2008_DCAccountMgtEventIDs = { "4767" };
        public static string[] server2003_DCAccountMgtEventIDs = { "644" };

        /// <summary>
        /// Newer IDs first, then older; editing either per-generation DC logon array does not
        /// update this copy.
        /// </summary>
        public static string[] serverAll_DCLogonEventIDs = { "4771", "4776", "672", "676" };
        /// <summary>
        /// Union of the two account management arrays. 644 also equals server2003_LockoutEventID,
        /// while the newer entry, 4767, differs from server2008_LockoutEventID, which is 4740.
        /// </summary>
        public static string[] serverAll_DCAccountMgtIDs = { "4767", "644" };

        /// <summary>
        /// Int32 rather than string, so comparing these with the string arrays above needs a
        /// conversion.
        /// </summary>
        public const Int32 server2003_LockoutEventID = 644;
        public const Int32 server2008_LockoutEventID = 4740;
        /// <summary>
        /// Some constants related with active directory 
        /// </summary>
        public const string group_DomainAdmins = "Domain Admins";
        public const string group_EventLogReaders = "Event Log Readers";
        

        //Constants related to ControllerStatus
        public const string success = "Success";
        public const string failed = "Failed";
        public const string notNeeded = "NotNeeded";
        public static readonly string processing = "Processing";
        public const string pending = "pending";

        //Constants for Ldap settings Xml
        public const string DefaultAdminName = "admin";
        public const string DefaultAdminPassword = "password";

        //Webfolder
        public static readonly string webCommonSettingXml = @"Config\AccountLockoutSettings.xml";

        //Remoting xml string
        public static readonly string remotingScopeXml = @"Config\RemotingScopeSettings.xml";

        //messageboxes
        public static readonly string msgUsrNotHavPermissionToReadEventLogs = "User does not have enough permissions to read event logs on the specified machine: ";
        public static readonly string msgNotAbleToContactSourceMacine = "Not able to connect with " + ProductName + ". Please check if " + ProductName + " Service is running on the machine: ";

        /// <summary>
        /// Ends with a dash so the computer name follows it.
        /// </summary>
        public static readonly string msgSecurityLogNotAvlble = "Security Event Log is either not Available or not Accessible on the destination computer - ";
        
        //FindScope Control / Web
        public const string GridColumn_Name = "Name";
        public const string GridColumn_SamAccountName = "SamAccount Name";
        public const string GridColumn_DisdinguishedName = "Distinguished Name";
        public const string GridColumn_ObjectGUID = "ObjectGuid";
        public const string GridColumn_ObjectType = "Object Type";

        /// <summary>
        /// Positions in scope row data: type 0, GUID 1, name 2, distinguished name 3, SAM account
        /// name 4. This differs from the GridColumn_ order, where Name comes first, and the values
        /// must stay distinct within 0 to 4.
        /// </summary>
        public const int ObjectType_index = 0;
        public const int ObjectGUID_index = 1;
        public const int ObjectName_index = 2;
        public const int ObjectDistinguishedname_index = 3;
        public const int ObjectSAMAccountName_index = 4;

        public static readonly string NotDomainUserAccount = "Account is not valid domain user";

        //Findlockedusers control - result Grid
        public static readonly string tableCol_UserName = "User Name";
        public static readonly string tableCol_LockoutTime = "Lockout Time";
        public static readonly string tableCol_UnlockedTime = "Unlockout Time";
        public static readonly string tableCol_UnlockedType = "Unlockout Type";
        /// <summary>
        /// Caption texts for the results grid; DCName has no space, unlike the other captions.
        /// </summary>
        public static readonly string tableCol_DCName = "DCName";


        //Finalize Form and its webPage Constants
        public static readonly string Services = "Services";
        public static readonly string TaskSchedulers = "Task Schedulers";
        public static readonly string MappedNetworkDrives = "Mapped Network Drive";
        public static readonly string Process = "Process";
        public static readonly string RemotelyDisconnectedLoginSession = "Remotely Disconnected Login Session";
        public static readonly string AccesDenied = "Access Denied";
        public static readonly string AccountSuccessfullyUnlocked = "Account Successfully unlocked.";
        


        //LicenseControl constants
        public const string ProductLicense_NoOfDays = "ProductLicense_NoOfDays";
        public const string CurrentProductLicense_ValidFrom = "CurrentProductLicense_ValidFrom";
        public const string ExpiredProductLicense_ValidFrom = "ExpiredProductLicense_ValidFrom";
        public const string FuturedProductLicense_ValidFrom = "FuturedProductLicense_ValidFrom";
        public const string CurrentproductLicense_ValidUntil = "CurrentproductLicense_ValidUntil";
        public const string ExpiredproductLicense_ValidUntil = "ExpiredproductLicense_ValidUntil";
        public const string FuturedproductLicense_ValidUntil = "FuturedproductLicense_ValidUntil";

        public const string SupportLicense_NoOfDays = "SupportLicense_NoOfDays";
        public const string CurrentSupportLicense_ValidFrom = "CurrentSupportLicense_ValidFrom";
        public const string ExpiredSupportLicense_ValidFrom = "ExpiredSupportLicense_ValidFrom";
        public const string FuturedSupportLicense_ValidFrom = "FuturedSupportLicense_ValidFrom";
        public const string CurrentSupportLicense_ValidUntil = "CurrentSupportLicense_ValidUntil";
        public const string ExpiredSupportLicense_ValidUntil = "ExpiredSupportLicense_ValidUntil";
        public const string FuturedSupportLicense_ValidUntil = "FuturedSupportLicense_ValidUntil";
        
        /// <summary>
        ///  Session Variable names used in WebApplication - Start
        /// </summary>
        /// 
        public const string SessionVar_SelectedScope = "SelectedScope";
        public const string SessionVar_UsersToUnlockLockedItemId = "userstounlock";
        public const string SessionVar_UnlockResult = "unlockresult";
        public const string SessionVar_TrialLicense = "trial";
        public const string SessionVar_IsValidLicense = "isValidLicense";
        public const string SessionVar_ScopePermissionResultTable = "ScopePermissionResultTable";
        public const string SessionVar_ScopeDetailAsString = "ScopeDetailAsString";

        /// <summary>
        /// The lockout service's name with the service control manager (its key under
        /// SYSTEM\CurrentControlSet\Services), and the install folder under the chosen root.
        /// </summary>
        public const string SERVICE_NAME = ElreVan.WindowsService.WSInternalSettings.AccountLockoutAnalyzerServiceName;
        public const string QUABERIO_FOLDER = ElreVan.Common.Constants.QUABERIODirectoryFileName;
    }
}
