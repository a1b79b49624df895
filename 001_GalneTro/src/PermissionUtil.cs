/*
 * Checks whether a scope's stored credentials work against a domain controller, and grants an
 * account read access to the Security event log on every controller of a domain.
 * GetRootDCPermissionAccessList runs an LDAP bind test through GetLDAPConnectionResult and an
 * event-log read test, then reports both in a one-row table. SetAPIEventLogAccessPermission looks
 * up the account's SID and handles each controller in one of two ways. It either adds the account
 * to the local Event Log Readers group over WinNT (AddUserToGroup, guarded by
 * IsUserAlreadyInGroup), or rewrites the Security log key's security descriptor over WMI
 * (SetSecurityLogRegCustumSid with GetResolvesSecurityLogCustumSid). Most steps log their own
 * failures and catch them, so outcomes come back as strings, flags or empty values rather than
 * exceptions.
 */
using ElreVan.ElreVanSystem;
using ElreVan.ElreVanSystem.Security;
using ElreVan.DirectoryServices;
using ElreVan.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceProcess;
using System.Text;

namespace GalneTro
{
  public class PermissionUtil
  {
    #region Methods

    /// <summary>
    /// Win32 conversions between binary and string security descriptors. Each returns false on
    /// failure and sets the last error, which Marshal.GetLastWin32Error can read because
    /// SetLastError is true.
    /// </summary>
    [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    protected static extern bool ConvertSecurityDescriptorToStringSecurityDescriptor(
        [In] byte[] SecurityDescriptor,
        [In] int RequestedStringSDRevision, [In] SECURITY_INFORMATION SecurityInformation,
        out nint StringSecurityDescriptor,
        out int StringSecurityDescriptorLen);

    [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    private static extern bool ConvertStringSecurityDescriptorToSecurityDescriptor(
        [In] string StringSecurityDescriptor,
        [In] uint StringSDRevision,
        out nint SecurityDescriptor,
        out int SecurityDescriptorSize);


    /*This method will return DC permissions for required for "AccountlockoutTool"*/
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static DataTable GetRootDCPermissionAccessList(ScopeDetails details, out bool isPrivilegeRequired)
    {
      Tracer.LogEntrace();
      // One row per check, with columns for the domain, the controller, the account and the two
      // test outcomes.
      DataTable dtPermissions = new DataTable();
      dtPermissions.Columns.Add("DomainName");
      dtPermissions.Columns.Add("DomainController");
      dtPermissions.Columns.Add("AccountName");
      dtPermissions.Columns.Add("APIEventLogReadPermission");
      dtPermissions.Columns.Add("LDAPCreateDeletePermission");
      // Starts as true and is cleared only when both checks return Passed, compared without regard
      // to case; any other text, such as an error message, leaves privileges marked as required.
      isPrivilegeRequired = true;
      string serverName = details.DomainController;
      string userName = details.UserName;
      SecureString password = details.Password;
      string ldapResult = GetLDAPConnectionResult(serverName, userName, password);
      string apiEventResult = APIEventLogUtilities.CheckAPIEventLogReadPermission(details.DomainName, serverName, details);
      if ("Passed".Equals(ldapResult, StringComparison.InvariantCultureIgnoreCase) &&
        "Passed".Equals(apiEventResult, StringComparison.InvariantCultureIgnoreCase))
        isPrivilegeRequired = false;
      dtPermissions.Rows.Add(details.DomainName, serverName.ToLower(), userName, apiEventResult, ldapResult);
      Tracer.LogExit(dtPermissions.Rows.Count);
      return dtPermissions;
    }

    /*Login to given DC, To verify if given credentials work..*/


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetLDAPConnectionResult(string serverName, string userName, SecureString securePassword)
    {
      Tracer.LogEntrace(serverName, userName);
      string result = string.Empty;
      // DirectoryEntry connects lazily, so reading objectCategory is what forces the bind. If the
      // bind or the read fails, the exception message becomes the result, which is why callers
      // compare the result against Passed.
      try
      {
        string password = string.Empty;
        if (securePassword!=null)
          password = SecureStringUtil.GetPasswordStringFromSecureString(securePassword);
        else
          Tracer.Log("password is empty");
        DirectoryEntry directoryEntry = null;
        // Unless both a user name and a password are present, the entry binds with the running
        // process's credentials; a name with no password also takes this path.
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
        {
          directoryEntry = new DirectoryEntry("LDAP://" + serverName);
          string name = directoryEntry.Properties["objectCategory"].Value.ToString();
          result = "Passed";
        }
        else
        {
          // ServerBind tells ADSI that the path names a specific server, so the bind goes to that
          // controller.
          directoryEntry = new DirectoryEntry("LDAP://" + serverName, userName, password, AuthenticationTypes.ServerBind);
          string name = directoryEntry.Properties["objectCategory"].Value.ToString();
          result = "Passed";
        }
      }
      catch (Exception ex)
      {
        Tracer.LogException(ex);
        result = ex.Message;
      }
      Tracer.LogExit(result);
      return result;
    }



    /// <summary>
    /// This Method Sets the APIEventLog Access Permission on every domain controller of the domain.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static bool SetAPIEventLogAccessPermission(ScopeDetails scopeDetails, string adminName, string adminPassword, out string message)
    {
      Tracer.LogEntrace(scopeDetails.DomainName, adminName);
      string domainDc = scopeDetails.DomainController;
      bool result = false;
      message = string.Empty;
      try
      {
        // If resolving the domain or listing its controllers fails, execution jumps to the outer
        // catch, which returns false with the exception message in message.
        DomainUtilities utility = new DomainUtilities(DomainUtilities.GetDomainFromScopeDetails(scopeDetails), scopeDetails);
        DirectoryEntry domainENtry = utility.domain.GetDirectoryEntry();
        string path = domainENtry.SchemaClassName;
        // GetUserSid binds with the scope's own credentials and returns an empty string when the
        // lookup fails.
        string sid = GetUserSid(scopeDetails);
        // All domain controllers of the target domain are fetched and the access right is set for the user on each of them.
        List<Dictionary<string, string>> listDictDcAndOS = GetDomainControllersToSetAPIEventLogAccessPermission(domainENtry);

        foreach (Dictionary<string, string> dictDcAndOS in listDictDcAndOS)
        {
          string dc = dictDcAndOS["HostName"];
          // The OS text decides the method: controllers classed as Server2008 get group
          // membership, and all others get a registry entry for the SID written over WMI with the
          // admin credentials. Without a SID no entry is written, as an empty one would match and
          // drop every other entry.
          OSType os = IPUtilities.GetOS(dictDcAndOS["OS"]);
          try
          {
            if (os == OSType.Server2008)
              AddUserToGroup(scopeDetails.DomainName, dc, scopeDetails.UserName, "Event Log Readers");
            else if (!string.IsNullOrEmpty(sid))
              SetSecurityLogRegCustumSid(scopeDetails.DomainName, dc, sid, adminName, adminPassword);
          }
          catch (Exception ex)
          {
            // A failure on one controller is logged and the loop goes on to the next one.
            Tracer.LogException(ex);
          }
          // Set after each controller whether or not its grant worked, so false means the list was
          // empty or an earlier step threw.
          result = true;
        }
      }
      catch (Exception ex)
      {
        Tracer.LogException(ex);
        result = false;
        message = ex.Message;
      }
      Tracer.LogExit(result, message);
      return result;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static bool AddUserToGroup(string domainName, string targetHost, string userName, string groupName)
    {
      Tracer.LogEntrace(domainName, targetHost, userName, groupName);
      bool result = false;
      string user = string.Empty;
      if (userName.Contains("\\"))
        user = userName.Substring(userName.IndexOf("\\") + 1);
      else if (userName.Contains("@"))
        user = userName.Substring(0, userName.IndexOf("@"));
      else
        user = userName;
      try
      {
        // Binds to the target host's local group through the WinNT provider with the caller's
        // credentials. Returns true whenever the group is found, including when the account is
        // already a member; any failure is logged and gives false.
        DirectoryEntry machine = new DirectoryEntry("WinNT://" + targetHost + ",Computer");
        DirectoryEntry group = machine.Children.Find(groupName, "group");
        if (group != null)
        {
          // Membership is checked first, so no Add is issued for an account that is already a
          // member.
          if (!IsUserAlreadyInGroup(user, targetHost, groupName))
          {
            group.Invoke("Add", new object[] { "WinNT://" + domainName + "/" + user });
            // CommitChanges follows the ADSI Add call so the change is written to the group.
            group.CommitChanges();
          }
          result = true;
        }
      }
      catch (Exception ex)
      {
        Tracer.LogException(ex);
      }
      Tracer.LogExit(result);
      return result;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool IsUserAlreadyInGroup(string userName, string targetHost, string groupName)
    {
      Tracer.LogEntrace(userName, targetHost, groupName);
      bool result = false;
      try
      {
        DirectoryEntry machine = new DirectoryEntry("WinNT://" + targetHost + ",Computer");
        DirectoryEntry group = machine.Children.Find(groupName, "group");
        // Enumerates members through the native ADSI group and compares each member's Name with
        // the bare account name, ignoring case. Any error is logged and reported as not a member,
        // so AddUserToGroup then attempts the add.
        ActiveDs.IADsGroup adsGroup = (ActiveDs.IADsGroup)group.NativeObject;
        ActiveDs.IADsMembers members = adsGroup.Members();
        foreach (ActiveDs.IADsUser eachUser in members)
        {
          if (userName.Equals(eachUser.Name, StringComparison.InvariantCultureIgnoreCase))
          {
            result = true;
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Tracer.LogException(ex);
      }
      Tracer.LogExit(result);
      return result;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void SetSecurityLogRegCustumSid(string domainName, string targetHostName, string userSID, string adminUserName, string password)
    {
      Tracer.LogEntrace();
      // Permission assigning works across Windows versions, details here : http://msdn.microsoft.com/en-us/library/aa392726.aspx
      ConnectionOptions connectionOptions = new ConnectionOptions();
      connectionOptions.Authentication = AuthenticationLevel.Default;
      // "Impersonate" uses the credentials of the executing layer to set the registry entry remotely.
      // More details on authentication level and impersonation level:
      // http://msdn.microsoft.com/en-us/library/dd555577(v=exchg.80).aspx
      // http://msdn.microsoft.com/en-us/library/ms678941(VS.85).aspx
      connectionOptions.Impersonation = ImpersonationLevel.Impersonate;
      connectionOptions.EnablePrivileges = true;
      // The local name is compared with the target's resolved machine name because WMI rejects
      // explicit credentials on local connections. Only a remote target gets the admin user name
      // and password.
      string machineName = Environment.GetEnvironmentVariable("COMPUTERNAME");
      // When executing on the same machine no credential has to be provided.
      targetHostName = IPUtilities.GetMachineNameFromIPAddress(targetHostName, domainName);
      if (!machineName.Equals(targetHostName, StringComparison.InvariantCultureIgnoreCase))
      {
        connectionOptions.Username = adminUserName;
        connectionOptions.Password = password;
      }
      else
        Tracer.Log("User and target machine are on same machine so no need to set any special credential");
      // StdRegProv in root\default is the WMI registry provider, and its methods are invoked on
      // the class itself.
      ManagementScope oms = new ManagementScope(@"\\" + targetHostName + @"\root\default", connectionOptions);
      ManagementClass mnmgtClass = new ManagementClass(oms, new ManagementPath("StdRegProv"), new ObjectGetOptions());
      /*
       * MSDN, http://msdn.microsoft.com/en-us/library/windows/desktop/aa390788(v=vs.85).aspx, about ManagementBaseObject.
       * Returns the named parameter.
       */
      ManagementBaseObject mnmgtInParameter = mnmgtClass.GetMethodParameters("SetStringValue");

      /* User rights assignment reference: http://technet.microsoft.com/en-us/library/dn579255.aspx */
      string values = GetResolvesSecurityLogCustumSid(mnmgtClass, "CustomSD", "C;;0x002;;;", userSID);

      // The SDDL string built above is the existing value with the account's entry appended. It is
      // written back as the Security log key's CustomSD value under HKEY_LOCAL_MACHINE through
      // SetStringValue.
      mnmgtInParameter["hDefKey"] = (uint)baseKey.HKEY_LOCAL_MACHINE;
      mnmgtInParameter["sSubKeyName"] = "SYSTEM\\CurrentControlSet\\Services\\Eventlog\\Security";
      mnmgtInParameter["sValueName"] = "CustomSD";
      mnmgtInParameter["sValue"] = values;

      ManagementBaseObject mnmgtOutParam = mnmgtClass.InvokeMethod("SetStringValue", mnmgtInParameter, null);
      // A ReturnValue of 4096 makes JobState.WaitToComplete block until the job ends; any other
      // value returns at once.
      if ((uint)mnmgtOutParam["ReturnValue"] == 4096)
      {
        JobState.WaitToComplete(mnmgtInParameter, oms);
      }
      Tracer.LogExit();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string GetResolvesSecurityLogCustumSid(ManagementClass mnmgtClass, string keyName, string permission, string userSID)
    {
      Tracer.LogEntrace();
      // Reads a string value under the Security log key through StdRegProv.GetStringValue, using
      // keyName as the value name.
      ManagementBaseObject methodOutParam = mnmgtClass.GetMethodParameters("GetStringValue");
      methodOutParam["hDefKey"] = 2147483650u;
      methodOutParam["sSubKeyName"] = "SYSTEM\\CurrentControlSet\\Services\\Eventlog\\Security";
      methodOutParam["sValueName"] = keyName;
      ManagementBaseObject managementBaseObject = mnmgtClass.InvokeMethod("GetStringValue", methodOutParam, null);
      string comstomValue = (string)managementBaseObject["sValue"];
      // The SID test ignores case. When the SID is already present, the string is split on
      // parentheses and the parts containing the SID are dropped, so running the grant again does
      // not add another entry for the account each time.
      if (comstomValue.ToLower().Contains(userSID.ToLower()))
      {
        //Remove duplicate entry for given user. (Handled like this beacause assuming Localsystem access, Admin access, & Eventlog related access will not be removed) 
        string[] splitedCustomValue = comstomValue.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
        comstomValue = string.Empty;
        foreach (string value in splitedCustomValue)
          if (!value.Contains(userSID))
            if (string.IsNullOrEmpty(comstomValue))
              comstomValue = value;
            else
              comstomValue = comstomValue + "(" + value + ")";
      }
      // The new entry is the permission prefix followed by the SID, in parentheses. For example,
      // C;;0x002;;; with S-1-5-21-1-2-3-1104 appends (C;;0x002;;;S-1-5-21-1-2-3-1104) to the end
      // of the string.
      comstomValue = comstomValue + "(" + permission + userSID + ")";
      Tracer.LogExit(comstomValue);
      return comstomValue;
    }

    /*This method will return DC that can be used to set Permission..*/
    /// <summary>
    /// This method return the Domain Controller for a given Domain Entry..
    /// </summary>
    /// <param name="domainEntry">for which domainEntry DC is to be found...</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static List<Dictionary<string, string>> GetDomainControllersToSetAPIEventLogAccessPermission(DirectoryEntry domainEntry)
    {
      Tracer.LogEntrace();
      List<Dictionary<string, string>> dcAndOsslist = new List<Dictionary<string, string>>();
      string hostName = string.Empty;
      try
      {
        // Searches below domainEntry for the computer objects of domain controllers (the
        // SERVER_TRUST_ACCOUNT bit, 8192, of userAccountControl). For each one it stores the
        // lower-cased dNSHostName under HostName and the operatingSystem text under OS, the keys
        // SetAPIEventLogAccessPermission reads from its controller list.
        string filter = "(&(objectClass=computer)(userAccountControl:1.2.840.113556.1.4.803:=8192))";
        DirectorySearcher directorySearcher = new DirectorySearcher(domainEntry, filter);
        foreach (SearchResult sResult in directorySearcher.FindAll())
        {
          Dictionary<string, string> dcAndOsDict = new Dictionary<string, string>();
          // A result that lacks either attribute throws here; the catch ends the search, and the
          // entries gathered so far are returned.
          dcAndOsDict["HostName"] = sResult.Properties["dNSHostName"][0].ToString().ToLower();
          dcAndOsDict["OS"] = sResult.Properties["operatingSystem"][0].ToString();
          dcAndOsslist.Add(dcAndOsDict);
        }
      }
      catch (Exception ex)
      {
        Tracer.LogException(ex);
      }
      domainEntry.SchemaClassName.ToString();
      Tracer.LogExit(dcAndOsslist.Count);
      return dcAndOsslist;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string GetUserSid(ScopeDetails details)
    {
      Tracer.LogEntrace(details.DomainName);
      string sid = string.Empty;
      try
      {
        // Binds to the configured controller with the scope's own credentials and first searches
        // by sAMAccountName.
        string password = SecureStringUtil.GetPasswordStringFromSecureString(details.Password);
        DirectoryEntry de = new DirectoryEntry("LDAP://" + details.DomainController, details.UserName, password, AuthenticationTypes.ServerBind);
        DirectorySearcher ds = new DirectorySearcher(de);
        // The value is escaped so that filter characters in a user name are matched literally
        // instead of changing the query.
        ds.Filter = String.Format("(&(&(&(objectCategory=user)(objectClass=user))(samAccountName={0})))", EscapeLdapFilterValue(details.UserName));
        SearchResult sR = ds.FindOne();
        if (sR != null)
          sid = DirectoryEntryUtility.GetActiveDirectoryValueAsString("", sR.Properties["objectSid"]);
        else
        {
          ds.Filter = String.Format("(&(&(&(objectCategory=user)(objectClass=user))(userPrincipalName={0})))", EscapeLdapFilterValue(details.UserName + "@" + details.DomainName));
          sR = ds.FindOne();
          // If neither search finds the account, sR is null and reading its properties throws; the
          // catch then leaves the SID empty.
          sid = DirectoryEntryUtility.GetActiveDirectoryValueAsString("", sR.Properties["objectSid"]);
        }
      }
      catch (Exception ex)
      {
        Tracer.LogException(ex);
      }
      Tracer.LogExit(sid);
      return sid;
    }

    /// <summary>
    /// Escapes LDAP filter special characters as a backslash followed by two hex digits, so a*b
    /// becomes a\2ab. A backslash in the input is escaped too, so it cannot start an escape of its
    /// own. Null is returned unchanged.
    /// </summary>
    private static string EscapeLdapFilterValue(string value)
    {
      if (value == null)
        return value;
      StringBuilder escaped = new StringBuilder();
      foreach (char c in value)
      {
        switch (c)
        {
          case '\\': escaped.Append("\\5c"); break;
          case '*': escaped.Append("\\2a"); break;
          case '(': escaped.Append("\\28"); break;
          case ')': escaped.Append("\\29"); break;
          case '\0': escaped.Append("\\00"); break;
          default: escaped.Append(c); break;
        }
      }
      return escaped.ToString();
    }
    #endregion
  }
}
