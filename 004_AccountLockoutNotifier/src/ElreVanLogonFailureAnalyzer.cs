/*
 * Reads the Kerberos pre-authentication failures the event collector stored in the EventLog
 * table: the failures of a domain in a time range as a table, the reason for one stored row, and
 * from a list of client events the one of a user nearest to a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using ElreVan.Utilities;
using GalneTro;

namespace AccountLockoutNotifier
{
    public static class ElreVanLogonFailureAnalyzer
    {
        /// <summary>
        /// The stored failures (4771, 4768, 675, 672) of the domain's DCs in use, between two local
        /// times; the events are stored in UTC and the table shows them in local time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetPreAuthenticationLogonFailures(string domainName, DateTime fromLocalTime, DateTime toLocalTime, out string message)
        {
            Tracer.LogEntrace(domainName, fromLocalTime, toLocalTime);
            message = string.Empty;
            DataTable table = new DataTable();
            try
            {
                List<string> lstDcs = DomainControllersSettings.GetDomainControllersToUse(domainName);
                table = EventLogDBUtilities.GetDCLogonFailureEventsAsEventLogWrappersList(domainName, lstDcs,
                    fromLocalTime.ToUniversalTime(), toLocalTime.ToUniversalTime());
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = ex.Message;
            }
            Tracer.LogExit(table.Rows.Count, message);
            return table;
        }

        /// <summary>
        /// The reason stored with the row once the client's reason is found (until then it holds
        /// Processing), or else the text of the pre-authentication failure code the event carries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetReasonForRequestedFailure(string domainName, long rowID, out string message)
        {
            Tracer.LogEntrace(domainName, rowID);
            message = string.Empty;
            string reason = string.Empty;
            try
            {
                EventLogWrapper failure = EventLogDBUtilities.GetEventLogWrapperFromDBEventsLogsRowID(domainName, rowID);
                if (failure == null)
                    message = string.Format(Strings.Failure_event_not_found, rowID);
                else if (!string.IsNullOrEmpty(failure.Reason) && failure.Reason != ClientReasonFoundType.Processing.ToString())
                    reason = failure.Reason;
                else
                {
                    string code = string.IsNullOrEmpty(failure.PreauthFailureCode)
                        ? EventLogHelper.GetDCPreAuthFailureReasonCode(failure.Message, failure.EventID)
                        : failure.PreauthFailureCode;
                    reason = EventLogHelper.GetReasonFromKerberoPreAuthFailureCode(code);
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                message = ex.Message;
            }
            Tracer.LogExit(reason, message);
            return reason;
        }

        /// <summary>
        /// Of the events of userName (all events when none is his), the one nearest to time; null
        /// only for an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventLogWrapper GetCloseSoureceEventLogWrapper(List<EventLogWrapper> lstEventLogWrappers, string userName, DateTime time)
        {
            Tracer.LogEntrace(lstEventLogWrappers.Count, userName, time);
            List<EventLogWrapper> lstUserEvents = lstEventLogWrappers.Where(item => string.Equals(item.UserName, userName, StringComparison.InvariantCultureIgnoreCase)).ToList();
            if (lstUserEvents.Count == 0)
                lstUserEvents = lstEventLogWrappers;
            EventLogWrapper closest = AnalyzerUtilities.GetCloseSoureceEventLogWrapperForThisTime(lstUserEvents, time);
            Tracer.LogExit();
            return closest;
        }
    }
}
