/*
 * Reads and sets the audit settings of a domain's Default Domain Policy. The policy's security
 * settings live in its GptTmpl.inf on the domain's SYSVOL share, section [Event Audit], one value
 * per category: 0 none, 1 success, 2 failure, 3 both. A change is written there and the policy's
 * machine version is raised both in GPT.INI and on the policy object in the directory, so that
 * the domain's computers apply it.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;

namespace GalneTro
{
    public static class GPO
    {
        public const string DefaultDomainPolicyGuid = "{31B2F340-016D-11D2-945F-00C04FB984F9}";
        private const string AuditAccountLogon = "AuditAccountLogon";
        private const string AuditLogonEvents = "AuditLogonEvents";
        private const string AuditAccountManage = "AuditAccountManage";
        private const int Success = 1, Failure = 2;

        /// <summary>domain is the domain's DNS name or any DN within it ("…,DC=corp,DC=local").</summary>
        public static string GetAuditAccountLogonSettingForDefaultDomainPolicy(string domain)
        {
            Tracer.LogEntrace(domain);
            string setting = AuditText(ReadAudit(DomainName(domain), AuditAccountLogon));
            Tracer.LogExit(setting);
            return setting;
        }

        public static string GetAuditLogonEventsSettingForDefaultDomainPolicy(string domain)
        {
            Tracer.LogEntrace(domain);
            string setting = AuditText(ReadAudit(DomainName(domain), AuditLogonEvents));
            Tracer.LogExit(setting);
            return setting;
        }

        public static string GetAuditAccountManageSettingForDefaultDomainPolicy(string domain)
        {
            Tracer.LogEntrace(domain);
            string setting = AuditText(ReadAudit(DomainName(domain), AuditAccountManage));
            Tracer.LogExit(setting);
            return setting;
        }

        /// <summary>
        /// Adds what lockout analysis needs to each scope's Default Domain Policy: successful
        /// account logons and account management, failed logons.
        /// </summary>
        public static void UpdateGPoSettings(List<ScopeDetails> scopes)
        {
            Tracer.LogEntrace(scopes.Count);
            foreach (ScopeDetails scope in scopes)
            {
                string inf = TemplatePath(scope.DomainName);
                List<string> lines = File.ReadAllLines(inf, Encoding.Unicode).ToList();
                SetAudit(lines, AuditAccountLogon, Success);
                SetAudit(lines, AuditLogonEvents, Failure);
                SetAudit(lines, AuditAccountManage, Success);
                File.WriteAllLines(inf, lines, Encoding.Unicode);
                RaiseMachineVersion(scope);
            }
            Tracer.LogExit();
        }

        private static string DomainName(string domain)
        {
            return domain.Contains("=") ? ActiveDirectoryUtility.GetDomainNameFromDN(domain) : domain;
        }

        private static string PolicyFolder(string domainName)
        {
            return string.Format(@"\\{0}\SYSVOL\{0}\Policies\{1}", domainName, DefaultDomainPolicyGuid);
        }

        private static string TemplatePath(string domainName)
        {
            return Path.Combine(PolicyFolder(domainName), @"MACHINE\Microsoft\Windows NT\SecEdit\GptTmpl.inf");
        }

        private static int ReadAudit(string domainName, string key)
        {
            Tracer.LogEntrace(domainName, key);
            int value = 0;
            foreach (string line in File.ReadAllLines(TemplatePath(domainName), Encoding.Unicode))
            {
                string[] pair = line.Split('=');
                if (pair.Length == 2 && pair[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    value = int.Parse(pair[1].Trim());
                    break;
                }
            }
            Tracer.LogExit(value);
            return value;
        }

        private static string AuditText(int value)
        {
            if ((value & (Success | Failure)) == 0)
                return "No auditing";
            var parts = new List<string>();
            if ((value & Success) != 0) parts.Add("Success");
            if ((value & Failure) != 0) parts.Add("Failure");
            return string.Join(", ", parts);
        }

        /// <summary>Adds flag to key in [Event Audit], adding the section or the key when missing.</summary>
        private static void SetAudit(List<string> lines, string key, int flag)
        {
            int section = lines.FindIndex(l => l.Trim().Equals("[Event Audit]", StringComparison.OrdinalIgnoreCase));
            if (section < 0)
            {
                lines.Add("[Event Audit]");
                section = lines.Count - 1;
            }
            int end = lines.FindIndex(section + 1, l => l.TrimStart().StartsWith("["));
            if (end < 0) end = lines.Count;
            for (int i = section + 1; i < end; i++)
            {
                string[] pair = lines[i].Split('=');
                if (pair.Length == 2 && pair[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = key + " = " + (int.Parse(pair[1].Trim()) | flag);
                    return;
                }
            }
            lines.Insert(end, key + " = " + flag);
        }

        /// <summary>The machine half of a policy version is its low 16 bits, kept alike in GPT.INI and versionNumber.</summary>
        private static void RaiseMachineVersion(ScopeDetails scope)
        {
            Tracer.LogEntrace(scope.DomainName, scope.DomainController);
            string password = SecureStringUtil.GetPasswordStringFromSecureString(scope.Password);
            string path = string.Format("LDAP://{0}/CN={1},CN=Policies,CN=System,{2}", scope.DomainController, DefaultDomainPolicyGuid, scope.DomainDN);
            using (var policy = new DirectoryEntry(path, scope.UserName, password))
            {
                int version = (int)policy.Properties["versionNumber"].Value + 1;
                policy.Properties["versionNumber"].Value = version;
                policy.CommitChanges();
                string ini = Path.Combine(PolicyFolder(scope.DomainName), "GPT.INI");
                string[] lines = File.ReadAllLines(ini);
                for (int i = 0; i < lines.Length; i++)
                    if (lines[i].StartsWith("Version=", StringComparison.OrdinalIgnoreCase))
                        lines[i] = "Version=" + version;
                File.WriteAllLines(ini, lines);
                Tracer.LogExit(version);
            }
        }
    }
}
