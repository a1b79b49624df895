/*
 * Serializable holder of plain public fields for a service error message, the installed machine's
 * OS, and the automatic-unlock and lockout mail-alert settings with their recipient list.
 */
using System;
using System.Collections.Generic;

namespace GalneTro
{
    [Serializable()]
    public class GeneralSettingsData
    {
        public string ServiceErrorMessage = string.Empty;

        public string InstalledMachineOS = string.Empty;

        public bool isAutomaticUnlockEnabled;

        public bool isMailNotifyOnAccountLockoutEnabled;

        public string MailNotificationSubject = string.Empty;

        public string MailBody = string.Empty;

        public List<string> TargetMailIDs = new List<string>();
    }
}
