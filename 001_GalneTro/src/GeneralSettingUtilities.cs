/*
 * Stores general settings as name/value rows in a local database, builds and sends lockout
 * notification mail, and records and reports failed deliveries. Settings are looked up by a fixed
 * Name key, and most getters insert a default row when the key is absent, so reading can also
 * write. SendAccountLockoutDetailMail reads the subject, builds the HTML body (which checks the
 * licence), loads the mail server settings, and sends to each recipient separately. It then stores
 * the failures from that send against the locked-account row id. GetMailNotifyFailureTable later
 * matches those failure rows to the locked-account rows in a time window for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Management;
using System.Windows.Forms;
using System.Resources;
using System.Net.NetworkInformation;
using ElreVan.Utilities;
using System.ServiceProcess;
using System.DirectoryServices;

namespace GalneTro
{
    /// <summary>
    /// Only static helpers. Each method opens its own DBWrapper and context, so no state is kept
    /// between calls. A lookup by Name with FirstOrDefault takes the first matching row if a key
    /// was ever stored twice.
    /// </summary>
    public class GeneralSettingUtilities
    {
        #region Mail Notify

        /// <summary>
        /// Sends the same subject and body to each address in turn. A failure on one address is
        /// logged and collected without stopping the rest. NoInlining, used on every method here,
        /// keeps each one as its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SendAccountLockoutDetailMail(string domainName, string samAccountName, string accountDisplayName, DateTime lockoutTime, List<string> lstTargetMailIDs, long lockedAccountDataRowID, string location)
        {
            // Only the recipient count is traced, not the addresses themselves.
            Tracer.LogEntrace(domainName, samAccountName, accountDisplayName, lockoutTime, lstTargetMailIDs.Count);
            string subject = GetLockoutMailNotifySubject();
            // The body is built once and reused for every recipient, so the licence check runs
            // once per call rather than once per address.
            string mailBody = GetLockoutNotifyMailBody(domainName, samAccountName, accountDisplayName, lockoutTime, location, subject);
            var mailServerData = MailServerSettings.LoadMaileServerSettingsDataFromDB();
            Dictionary<string, string> mailFailureInformation = new Dictionary<string, string>();

            SMTPMailClient client;
            foreach (string mailID in lstTargetMailIDs)
            {
                try
                {
                    // A new client is built for each address, with the port and timeout converted
                    // through their string form by int.Parse. A port or timeout that is not a
                    // whole number throws here and is recorded as that address's failure.
                    client = new SMTPMailClient(mailServerData.UserName, mailServerData.Password, mailServerData.SMTPServer, int.Parse(mailServerData.SMTPPort.ToString()), subject, mailBody, mailServerData.UseSSL, true, int.Parse(mailServerData.TimeOut.ToString()), mailServerData.isHighPriority);
                    client.SendMail(mailID);
                }
                catch (Exception ex)
                {
                    Tracer.LogException(ex);
                    // Failures are keyed by address. If the same address is listed twice and fails
                    // both times, the later message replaces the earlier one for that address.
                    mailFailureInformation[mailID] = ex.Message;
                }
            }

            // When every send succeeds, nothing is written to the failure log.
            if (mailFailureInformation.Count > 0)
            {
                StringBuilder failureDetailString = new StringBuilder();
                // Each failure becomes one line, e.g. two failures give "a : Timeout" and "b :
                // Refused", each followed by a newline, which the report later normalises.
                foreach (var failureInfo in mailFailureInformation)
                    failureDetailString.Append(failureInfo.Key).Append(" : ").Append(failureInfo.Value).Append(Environment.NewLine);
                Tracer.Log("Mail Notification failure detail : ", failureDetailString.ToString());

                // The detail is stored only if no failure log exists yet for this row id, so a
                // second call for the same row leaves the first detail unchanged.
                InsertMailNotificationFailureDetail(lockedAccountDataRowID, failureDetailString.ToString());
            }

            Tracer.LogExit();
        }

        /// <summary>
        /// Builds the HTML body from the supplied values rather than from the stored body setting.
        /// When the licence check returns a trial or invalid code, the account details are replaced
        /// by a licence-expiry notice that still shows the lockout time. Otherwise the user,
        /// domain, display name, location and time are listed. Both paths end with the same closing
        /// paragraph.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetLockoutNotifyMailBody(string domainName, string userName, string displayName, DateTime lockoutTime, string location, string subject)
        {
            Tracer.LogEntrace(userName, lockoutTime);
            Dictionary<string, string> licenseInfo = new Dictionary<string, string>();
            // Only the returned service code decides the layout. The licence details put into the
            // dictionary are not read here.
            var serviceCode = LicenseUtil.CheckLicense(out licenseInfo);

            StringBuilder message = new StringBuilder();
            message.Append("<div></div><div style='padding:7px;font-size: 13px'>");
            message.Append("<Span>The mail notification's Subject is <b>").Append(subject).Append(" </b></span>");
            // This label is appended before the branch, so in the licence branch the notice text
            // follows it directly.
            message.Append("<hr /><br /><br />User Name : <b>");
            // Only these two codes select the notice; any other code shows the account details.
            if (serviceCode.Equals(ServiceCodes.TrialLicense) || serviceCode.Equals(ServiceCodes.InvalidLicense))
            {
                message.Append("<span>As your evaluation license is expired, Product features are currenly disabled. So to renew the product license please contact &nbsp;sales@vendor.example and receive your new license. </span><br /><br />");
                message.Append("<span><b>Note :</b> <br />* If you  already have a license key, get in touch with your domain administrator ");
                // The domain name is the only account value shown in this branch; the user,
                // display name and location are left out.
                message.Append(domainName);
                message.Append(" to insert a license key to activate the software through the </span>\"License\" <span>tab;</span>");
                message.Append("<br /><br />");
                message.Append("<span>If you are not the domain administrator and have received this email mistakenly please update the admin's email address to which this emails are to be sent.</span>");
                message.Append("<br /><br />");
                message.Append("<span>Highest time stamp of the last user account lockout event to the current time: </span>");
                // ToLocalTime treats a Utc or Unspecified time as UTC and converts it to the
                // server's zone, but leaves a Local time unchanged. ToString then formats it with
                // the current culture.
                message.Append(lockoutTime.ToLocalTime().ToString());
                message.Append("<br />");
                message.Append("<br /><br />");
            }
            else
            {
                message.Append(userName);
                message.Append("</b><br /><b>Domain Name : <b>");
                message.Append(domainName);
                message.Append("</b><br /><b>Display Name : <b>");
                message.Append(displayName);
                message.Append("</b><br /><b>Location : <b>");
                message.Append(location);
                // The time goes through the same local conversion as the licence branch, so both
                // layouts show it the same way.
                message.Append("<br />Lockout Time (server locale) : <b>");
                message.Append(lockoutTime.ToLocalTime().ToString());
                message.Append("</b><br /><br /><br />");
            }
            message.Append("<span>To know about more important asset management related features, please install and try ");
            message.Append("<a href=http://www.vendor.example/account-lockout-management_technical_specifications.aspx>Elrevan ADManageEngine </a>");
            message.Append("mailbox audit, modification, Exchange reports and much more as the first step towards efficient mailbox and user on-boarding for more than 20,000 users within their fingertips to Elrevan  ADManageEngine v4.4+</span> <br/></div>");

            Tracer.LogExit();
            return message.ToString();
        }

        /// <summary>
        /// Ensures a ServiceErrorMessage row exists by inserting an empty one if absent. An
        /// existing value, even a non-empty one, is left as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetEmptyMessage()
        {
            Tracer.LogEntrace();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting serviceErrorMessage = db.GeneralSettings.FirstOrDefault(x => x.Name == "ServiceErrorMessage");
                if (serviceErrorMessage == null)
                {
                    serviceErrorMessage = new GeneralSetting();
                    serviceErrorMessage.Name = "ServiceErrorMessage";
                    serviceErrorMessage.Value = string.Empty;
                    db.GeneralSettings.InsertOnSubmit(serviceErrorMessage);
                    db.SubmitChanges();
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Inserts the given message only when no row exists yet. If a row exists, its value is not
        /// changed and nothing is submitted; SaveGeneralSettings is the path that overwrites an
        /// existing value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetServiceErrorMessage(string errorMessage)
        {
            Tracer.LogEntrace(errorMessage);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting serviceErrorMessage = db.GeneralSettings.FirstOrDefault(x => x.Name == "ServiceErrorMessage");
                if (serviceErrorMessage == null)
                {
                    serviceErrorMessage = new GeneralSetting();
                    serviceErrorMessage.Name = "ServiceErrorMessage";
                    serviceErrorMessage.Value = errorMessage;
                    db.GeneralSettings.InsertOnSubmit(serviceErrorMessage);
                    db.SubmitChanges();
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Returns the stored message, or an empty string after inserting an empty row when none
        /// exists, so the first read also writes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetServiceErrorMessage()
        {
            Tracer.LogEntrace();
            string serviceErrorMessage = string.Empty;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "ServiceErrorMessage");
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "ServiceErrorMessage";
                    settings.Value = string.Empty;
                    db.GeneralSettings.InsertOnSubmit(settings);
                    db.SubmitChanges();
                }
                serviceErrorMessage = settings.Value;
            }
            Tracer.LogExit();
            return serviceErrorMessage;
        }

        /// <summary>
        /// This parameterless overload returns the stored LockoutNotifyMailBody text, inserting a
        /// fixed default when the row is absent. The HTML overload above does not read this
        /// setting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetLockoutNotifyMailBody()
        {
            Tracer.LogEntrace();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting mailBody = db.GeneralSettings.FirstOrDefault(x => x.Name == "LockoutNotifyMailBody");
                if (mailBody == null)
                {
                    mailBody = new GeneralSetting();
                    mailBody.Name = "LockoutNotifyMailBody";
                    mailBody.Value = "Your account has been locked out.";
                    db.GeneralSettings.InsertOnSubmit(mailBody);
                    db.SubmitChanges();
                }
                Tracer.LogExit(mailBody.Value);
                return mailBody.Value;
            }
        }

        /// <summary>
        /// Returns the stored subject, inserting "Account Lockout" when the row is absent.
        /// SendAccountLockoutDetailMail uses this value both as the mail subject and inside the
        /// body.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetLockoutMailNotifySubject()
        {
            Tracer.LogEntrace();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting mailNotifySubject = db.GeneralSettings.FirstOrDefault(x => x.Name == "MailNotifySubject");
                if (mailNotifySubject == null)
                {
                    mailNotifySubject = new GeneralSetting();
                    mailNotifySubject.Name = "MailNotifySubject";
                    mailNotifySubject.Value = "Account Lockout";
                    db.GeneralSettings.InsertOnSubmit(mailNotifySubject);
                    db.SubmitChanges();
                }
                Tracer.LogExit(mailNotifySubject.Value);
                return mailNotifySubject.Value;
            }
        }

        /// <summary>
        /// Inserts or updates the flag as bool.ToString(), i.e. "True" or "False", which is the
        /// form LoadGeneralSettings parses back with bool.Parse.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateAutomaticUnlockStatusForLockedUserAccount(bool status)
        {
            Tracer.LogEntrace();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting isAutomaticUnlockEnabled = db.GeneralSettings.FirstOrDefault(x => x.Name == "isAutomaticUnlockEnabled");
                if (isAutomaticUnlockEnabled == null)
                {
                    isAutomaticUnlockEnabled = new GeneralSetting();
                    isAutomaticUnlockEnabled.Name = "isAutomaticUnlockEnabled";
                    isAutomaticUnlockEnabled.Value = status.ToString();
                    db.GeneralSettings.InsertOnSubmit(isAutomaticUnlockEnabled);
                }
                else
                    isAutomaticUnlockEnabled.Value = status.ToString();

                // One submit covers both the insert path and the update path.
                db.SubmitChanges();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Upserts seven settings by name and submits them together at the end, so nothing is
        /// written if an earlier step throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveGeneralSettings(GeneralSettingsData generalSettingsData)
        {
            Tracer.LogEntrace();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "ServiceErrorMessage");
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "ServiceErrorMessage";
                    settings.Value = generalSettingsData.ServiceErrorMessage;
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = generalSettingsData.ServiceErrorMessage;

                // The same variable is reused for each key. Each lookup decides afresh whether to
                // insert a new row or update the found one.
                settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "MachineOS");
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "MachineOS";
                    settings.Value = generalSettingsData.InstalledMachineOS;
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = generalSettingsData.InstalledMachineOS;

                //saving mail notification subject
                settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "MailNotifySubject");
                // When the row is absent, a row with the supplied subject is inserted; otherwise
                // the supplied subject is written to the existing row.
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "MailNotifySubject";
                    settings.Value = generalSettingsData.MailNotificationSubject;
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = generalSettingsData.MailNotificationSubject;

                //saving mail body specified to notify on account lockout time
                settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "LockoutNotifyMailBody");
                // Same pattern as the subject: a missing row is inserted with the supplied body, and
                // an existing row gets the supplied body.
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "LockoutNotifyMailBody";
                    settings.Value = generalSettingsData.MailBody;
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = generalSettingsData.MailBody;

                //automatic unlock disabled or enabled
                settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "isAutomaticUnlockEnabled");
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "isAutomaticUnlockEnabled";
                    settings.Value = generalSettingsData.isAutomaticUnlockEnabled.ToString();
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = generalSettingsData.isAutomaticUnlockEnabled.ToString();


                settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "isMailNotifyOnAccountLockoutEnabled");
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "isMailNotifyOnAccountLockoutEnabled";
                    settings.Value = generalSettingsData.isMailNotifyOnAccountLockoutEnabled.ToString();
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = generalSettingsData.isMailNotifyOnAccountLockoutEnabled.ToString();

                settings = db.GeneralSettings.FirstOrDefault(x => x.Name == "TargetMailIDs");
                if (settings == null)
                {
                    settings = new GeneralSetting();
                    settings.Name = "TargetMailIDs";
                    // Addresses are joined with ";", e.g. ["a","b"] becomes "a;b".
                    // LoadGeneralSettings splits on the same separator, so an address containing
                    // ";" would come back as two entries.
                    settings.Value = string.Join(";", generalSettingsData.TargetMailIDs.ToArray());
                    db.GeneralSettings.InsertOnSubmit(settings);
                }
                else
                    settings.Value = string.Join(";", generalSettingsData.TargetMailIDs.ToArray());
                // LINQ to SQL sends all pending inserts and updates in this one call, wrapped in a
                // transaction by default.
                db.SubmitChanges();
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Reads each key into a new GeneralSettingsData. A missing row, or a null or empty value,
        /// leaves that property at whatever GeneralSettingsData sets by default. Unlike the getters
        /// above, these reads never insert rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static GeneralSettingsData LoadGeneralSettings()
        {
            Tracer.LogEntrace();
            GeneralSettingsData generalSettingsData = new GeneralSettingsData();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                GeneralSetting generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "ServiceErrorMessage");
                // Because empty values are skipped, a service error message saved as empty reads
                // back as the default rather than as "".
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.ServiceErrorMessage = generalSettings.Value;

                generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "MachineOS");
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.InstalledMachineOS = generalSettings.Value;

                generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "MailNotifySubject");
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.MailNotificationSubject = generalSettings.Value;

                generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "LockoutNotifyMailBody");
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.MailBody = generalSettings.Value;

                generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "isAutomaticUnlockEnabled");
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.isAutomaticUnlockEnabled = bool.Parse(generalSettings.Value);

                generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "isMailNotifyOnAccountLockoutEnabled");
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.isMailNotifyOnAccountLockoutEnabled = bool.Parse(generalSettings.Value);

                generalSettings = db.GeneralSettings.FirstOrDefault(x => x.Name == "TargetMailIDs");
                if (generalSettings != null && !string.IsNullOrEmpty(generalSettings.Value))
                    generalSettingsData.TargetMailIDs = generalSettings.Value.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            Tracer.LogExit();
            return generalSettingsData;
        }

        /// <summary>
        /// Writes at most one failure log per locked-account id. If one already exists, the new
        /// detail is discarded without error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InsertMailNotificationFailureDetail(long lockedAccountId, string failureDetails)
        {
            Tracer.LogEntrace();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                var mailFailureLog = db.SendingMailNotificationFailureLogs.FirstOrDefault(x => x.LockedItemId == lockedAccountId);
                if (mailFailureLog == null)
                {
                    mailFailureLog = new SendingMailNotificationFailureLog();
                    mailFailureLog.LockedItemId = lockedAccountId;
                    mailFailureLog.FailureLog = failureDetails;
                    db.SendingMailNotificationFailureLogs.InsertOnSubmit(mailFailureLog);
                    db.SubmitChanges();
                }
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// Builds a three-column table of lockouts between from and to, both ends included, newest
        /// first. Only accounts that have a failure log are listed, so an empty table means no
        /// recorded failures in that range.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Data.DataTable GetMailNotifyFailureTable(DateTime from, DateTime to)
        {
            Tracer.LogEntrace();
            System.Data.DataTable table = new System.Data.DataTable();
            // Columns created without a type are string columns, so every cell, including the
            // lockout time, is held as text.
            table.Columns.AddRange(new System.Data.DataColumn[] { new System.Data.DataColumn("User Name"),
                                                    new System.Data.DataColumn("Lockout Time"),
                                                    new System.Data.DataColumn("Mail notification failure info")});
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                // LockoutTime is compared with from and to exactly as given, with no time-zone
                // conversion. Only the displayed time below is converted to local.
                var lockedAccounts = db.LockedAccountDetails.Where(x => x.LockoutTime >= from && x.LockoutTime <= to).ToList();
                if (lockedAccounts != null)
                {
                    // The arguments are reversed (y, x) so the sort is descending: a 10:00 lockout
                    // comes before a 09:00 one.
                    lockedAccounts.Sort((x, y) =>
                    {
                        return DateTime.Compare(y.LockoutTime, x.LockoutTime);
                    });

                    foreach (var lockedAccountDetail in lockedAccounts)
                    {
                        // Runs one query per locked account, and FirstOrDefault means only a
                        // single log per id is shown.
                        var mailFailureLog = db.SendingMailNotificationFailureLogs.FirstOrDefault(x => x.LockedItemId == lockedAccountDetail.LockedItemId);
                        if (mailFailureLog != null)
                        {
                            var failureLog = mailFailureLog.FailureLog;
                            // Together the two replacements turn the newline-separated detail
                            // written by SendAccountLockoutDetailMail into LF-only text. For
                            // example, "a : x\r\nb : y\r\n" becomes "a : x\nb : y\n".
                            failureLog = failureLog.Replace(Environment.NewLine, "\r\n");
                            failureLog = failureLog.Replace("\r\n", "\n");
                            // The name, local lockout time and normalised failure text fill the
                            // three columns in the order they were added.
                            table.Rows.Add(lockedAccountDetail.UserName, lockedAccountDetail.LockoutTime.ToLocalTime(), failureLog);
                        }
                    }
                }
            }
            // The traced row count is the number of lockouts in range that have recorded failures.
            Tracer.LogExit(table.Rows.Count);
            return table;
        }
        #endregion
    }
}
