/*
 * Saves and reads domain controller security events through a LINQ to SQL data context. Most
 * methods first find the domain by name and then a controller by name within that domain, and they
 * only touch that controller's event rows. The write methods do one of three things: insert a
 * batch of new rows, upsert rows keyed by record ID, event ID and time, or update the source and
 * reason on an existing row. The read methods return failure rows for several DCs as a DataTable,
 * the newest failures before a user's lockout, the lockout event itself and per-day failure
 * counts. Each public method opens and disposes its own DBWrapper, so no context or entity lives
 * on between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElreVan.Utilities;
using System.Data;
using System.Management;

namespace GalneTro
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing carries over from one call to the next
    /// beyond what is saved in the database.
    /// </summary>
    public class EventLogDBUtilities
    {
        /// <summary>
        /// Finds the row by its database key (EventLogId) under the named controller, then
        /// overwrites only SourceIP and Reason. If the domain or computer is missing, a trace line
        /// is written; if the row itself is missing, nothing is written and nothing is logged.
        /// </summary>
        public static void UpdateEventLogWithReasonForThisRow(string domainName, string dcName, long rowID, EventLogWrapper eventLogWrapperToBeUpdated)
        {
            Tracer.LogEntrace(domainName, dcName, rowID);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    Computer computer=db.Computers.FirstOrDefault(item => item.DomainId == domain.DomainId && item.Name == dcName);
                    if (computer != null)
                    {
                        EventLog eventLog = db.EventLogs.FirstOrDefault(item => item.Computer == computer && item.EventLogId == rowID);
                        if (eventLog != null)
                        {
                            eventLog.SourceIP = eventLogWrapperToBeUpdated.SourceHostName;
                            eventLog.Reason = eventLogWrapperToBeUpdated.Reason;
                            db.SubmitChanges();
                        }
                    }
                    else
                    {
                        Tracer.Log("Computer not found");
                    }
                }
                else
                {
                    Tracer.Log("Domain not found");
                }
            }
        }

        /// <summary>
        /// Upserts a batch of events for one controller. The match key is the computer together
        /// with RecordId, EventId and TimeGenerated. A row that matches gets only its SourceIP and
        /// Reason replaced. A row that doesn't match is built from every field of the wrapper.
        /// </summary>
        public static void UpdateEventLogWithReason(string domainName, string dcName, List<EventLogWrapper> lstEventLogWrapperToBeUpdated)
        {
            // The Count call here needs a non-null list; a null list throws before any database
            // work starts.
            Tracer.LogEntrace(domainName, dcName, lstEventLogWrapperToBeUpdated.Count);

            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    Computer computer = db.Computers.FirstOrDefault(item => item.DomainId == domain.DomainId && item.Name == dcName);
                    if (computer != null)
                    {
                        foreach (EventLogWrapper eventLogWrapperToBeUpdated in lstEventLogWrapperToBeUpdated)
                        {
                            // All four key fields must match exactly. A wrapper whose
                            // TimeGenerated differs by any amount from the stored value counts as
                            // a new event.
                            EventLog eventLog = db.EventLogs.FirstOrDefault(item => item.Computer == computer && item.RecordId == eventLogWrapperToBeUpdated.RecordID &&
                                item.EventId == eventLogWrapperToBeUpdated.EventID && item.TimeGenerated == eventLogWrapperToBeUpdated.TimeGenerated);
                            if (eventLog == null)
                            {
                                eventLog = new EventLog()
                                {
                                    Computer = computer,
                                    EventId = eventLogWrapperToBeUpdated.EventID,
                                    MachineName = eventLogWrapperToBeUpdated.DCName,
                                    RecordId = eventLogWrapperToBeUpdated.RecordID,
                                    SourceIP = eventLogWrapperToBeUpdated.SourceHostName,
                                    TimeGenerated = eventLogWrapperToBeUpdated.TimeGenerated,
                                    UserName = eventLogWrapperToBeUpdated.UserName,
                                    IsOtherDcWithPrimaryAuth = eventLogWrapperToBeUpdated.IsOtherDcWithPrimaryAuth,
                                    Message = string.Join("\n", eventLogWrapperToBeUpdated.Message),
                                    Reason = eventLogWrapperToBeUpdated.Reason,
                                    PreauthFailureCode=eventLogWrapperToBeUpdated.PreauthFailureCode
                                };
                            }
                            else
                            {
                                eventLog.SourceIP = eventLogWrapperToBeUpdated.SourceHostName;
                                eventLog.Reason = eventLogWrapperToBeUpdated.Reason;
                            }
                            // Changes are submitted after each item, so if a later item fails, the
                            // items before it stay saved.
                            db.SubmitChanges();
                        }
                    }
                    else
                    {
                        Tracer.Log("Computer not found");
                    }
                }
                else
                {
                    Tracer.Log("Domain not found");
                }
            }
        }
        /// <summary>
        /// Inserts every wrapper as a new row and does not check for rows that already exist; use
        /// UpdateEventLogWithReason when repeats are possible. All rows go to the database in one
        /// SubmitChanges call at the end.
        /// </summary>
        public static void UpdateEventLog(string domainName, string dcName, List<EventLogWrapper> lstEventLogWrapper)
        {
            Tracer.LogEntrace(domainName, dcName, lstEventLogWrapper.Count);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    int count = db.EventLogs.Where(item => item.EventLogId != null).Count();
                    Console.WriteLine("count:" + count);
                    Computer computer = db.Computers.FirstOrDefault(item => item.DomainId == domain.DomainId && item.Name == dcName);
                    if (computer != null)
                    {
                        List<EventLog> lstAllEventLogs = new List<EventLog>();
                        lstEventLogWrapper.ForEach(eventLogWrapper =>
                            {
                                EventLog eventLog = null;
                                if (eventLog == null)
                                {
                                    eventLog = new EventLog()
                                    {
                                        Computer = computer,
                                        EventId = eventLogWrapper.EventID,
                                        MachineName = eventLogWrapper.DCName,
                                        RecordId = eventLogWrapper.RecordID,
                                        SourceIP = eventLogWrapper.SourceHostName,
                                        TimeGenerated = eventLogWrapper.TimeGenerated,
                                        UserName = eventLogWrapper.UserName,
                                        IsOtherDcWithPrimaryAuth = eventLogWrapper.IsOtherDcWithPrimaryAuth,
                                        Message = string.Join("\n", eventLogWrapper.Message),
                                        Reason = eventLogWrapper.Reason,
                                        PreauthFailureCode = eventLogWrapper.PreauthFailureCode
                                    };
                                    lstAllEventLogs.Add(eventLog);
                                }                                
                            });
                        // Distinct runs over EventLog objects that were just created, so it
                        // collapses entries only as far as EventLog equality allows.
                        List<EventLog> lstEventLogToBeUpdated= lstAllEventLogs.Distinct().ToList();

                        // InsertAllOnSubmit queues the whole batch, and the SubmitChanges call
                        // after it writes the batch together.
                        db.EventLogs.InsertAllOnSubmit(lstEventLogToBeUpdated);                        
                        db.SubmitChanges();
                    }
                    else
                    {
                        Tracer.Log("Computer not found");
                    }
                }
                else
                {
                    Tracer.Log("Domain not found");
                }
            }

            Tracer.LogExit();
            return;
        }
        /// <summary>
        /// Builds one DataTable for a list of DCs. For each DC that exists in the domain, it adds
        /// up to 2000 of that DC's newest failure rows within fromDate to toDate, with both ends
        /// included. Names in lstDcs that aren't found are skipped without a trace line.
        /// </summary>
        public static DataTable GetDCLogonFailureEventsAsEventLogWrappersList(string domainName, List<string> lstDcs, DateTime fromDate, DateTime toDate)
        {
            Tracer.LogEntrace(domainName, lstDcs.Count, fromDate, toDate);
            DataTable dtDcLogons = new DataTable();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                // Column order must match the object array in Rows.Add below. ItemIndex holds the
                // EventLogId, and only FailureTime is typed as DateTime; the other columns keep
                // DataColumn's default type.
                dtDcLogons.Columns.AddRange(new DataColumn[] { new DataColumn("ItemIndex"), new DataColumn("UserName"), new DataColumn("FailureTime", Type.GetType("System.DateTime")),
                new DataColumn("DC"), new DataColumn("SourceAddress"),new DataColumn("RecordID")});
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    foreach (string tagetDCName in lstDcs)
                    {
                        Computer computer = db.Computers.FirstOrDefault(item => item.DomainId == domain.DomainId && item.Name == tagetDCName);
                        if (computer == null)
                            continue;
                        // The filter keeps events 4771, 4768, 675 and 672, the same four IDs the
                        // other failure queries use. It drops rows flagged
                        // IsOtherDcWithPrimaryAuth, so the DC handling the primary authentication
                        // reports each failure only once.
                        IQueryable<EventLog> lstEventLog = db.EventLogs.Where(item => item.ComputerId == computer.ComputerId && 
                            item.TimeGenerated >= fromDate && item.TimeGenerated <= toDate &&
                            (item.EventId == 4771 || item.EventId == 4768 ||
                            item.EventId == 675 || item.EventId == 672) &&
                            item.IsOtherDcWithPrimaryAuth==false).OrderByDescending(item => item.TimeGenerated);
                        var lstEventLogWrappers = lstEventLog.Select(item => new
                        {
                            itemindex = item.EventLogId,
                            userName = item.UserName,
                            failureTime = item.TimeGenerated,
                            authenticatedDC = item.MachineName,
                            sourceMachineName = item.SourceIP,
                            recordID= item.RecordId
                        }).Take(2000);
                        lstEventLogWrappers = lstEventLogWrappers.Distinct();
                        foreach (var item in lstEventLogWrappers)
                            dtDcLogons.Rows.Add(
                                    new object[] { item.itemindex, item.userName, item.failureTime.ToLocalTime(), item.authenticatedDC, item.sourceMachineName, item.recordID});
                    }
                }
                else
                {
                    Tracer.Log("Domain not found");
                }
            }
            Tracer.LogExit(dtDcLogons.Rows.Count);
            return dtDcLogons;
        }
        /// <summary>
        /// Returns the failures for one user on one DC that were logged at or before the lockout
        /// time, newest first, and keeps at most lockoutThreshold of them.
        /// </summary>
        public static List<EventLogWrapper> GetDCEventLogWrappersAsListForLockedUser(string domainName, string tagetDCName, LockoutUserDetail lockoutUserDetail)
        {
            Tracer.LogEntrace(domainName, lockoutUserDetail.samAccountName);
            List<EventLogWrapper> lstEventLogWrapper = new List<EventLogWrapper>();

            string samAccountName = lockoutUserDetail.samAccountName;
            // lockoutTime and lockoutThreshold are nullable, and .Value throws
            // InvalidOperationException when they are empty, so callers must fill both in.
            DateTime lockouttime = lockoutUserDetail.lockoutTime.Value;
            int lockoutThreshold = lockoutUserDetail.lockoutThreshold.Value;

            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                List<EventLog> lstEventLogs = new List<EventLog>();
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    Computer computer = db.Computers.FirstOrDefault(item => item.DomainId == domain.DomainId && item.Name == tagetDCName);
                    if (computer != null)
                    {
                        IQueryable<EventLog> lstEventLogFromTDC = db.EventLogs.Where(item => 
                            item.ComputerId == computer.ComputerId 
                            && item.TimeGenerated <= lockouttime && item.UserName == samAccountName 
                            && (item.EventId == 4768 || item.EventId == 4771 
                                    || item.EventId == 675 || item.EventId == 672));
                        lstEventLogs = lstEventLogFromTDC.OrderByDescending(item => item.TimeGenerated).ToList();
                        // Example: with a threshold of 5, 8 matching rows are cut down to the
                        // newest 5. With 3 rows (or exactly 5), the whole list is kept and the
                        // trace note is written.
                        if (lstEventLogs.Count > lockoutThreshold)
                            lstEventLogs = lstEventLogs.GetRange(0, lockoutThreshold);
                        else
                            Tracer.Log(string.Concat("Number of failures found in the database are less than lockthreshold (", lockoutThreshold, ")."));
                        lstEventLogWrapper.AddRange(GetEventLogWrapperFromEventLog(lstEventLogs));
                    }
                    else
                    {
                        Tracer.Log(string.Concat("Computer ",tagetDCName," of domain not found in failure analysis DB"));
                    }
                }
                else
                {
                    Tracer.Log("Domain not found");
                }
            }
            Tracer.LogExit(lstEventLogWrapper.Count);
            return lstEventLogWrapper;
        }
        /// <summary>
        /// Counts failure events across every controller in the domain for each calendar day from
        /// the date of 'from' onward. Days with no failures still get an entry of 0.
        /// </summary>
        public static Dictionary<DateTime, int> GetLogonFailuresCountWithDate(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(from, to);
            int? count = null;
            Dictionary<DateTime,int> dicValues = new Dictionary<DateTime,int>();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    // The loop compares the full timestamps but keys each entry by date. Example:
                    // from is day 1 at 10:00 and to is day 3 at 09:00. Day 1 and day 2 are
                    // counted; after day 2, 'from' moves to day 3 at 10:00, which is later than
                    // 'to', so day 3 is not counted.
                    while (from <= to)
                    {
                        // Each day is a separate COUNT query against the database. Rows flagged
                        // IsOtherDcWithPrimaryAuth are left out, as in the DataTable query above.
                        count = db.EventLogs.Where(item => item.TimeGenerated.Date == from.Date &&
                            item.Computer.DomainId == domain.DomainId &&
                            (item.EventId == 4768 || item.EventId == 4771 ||
                            item.EventId == 675 || item.EventId == 672) &&
                            item.IsOtherDcWithPrimaryAuth == false).Count();
                        if (!count.HasValue)
                            count = 0;
                        // Each key is one day after the previous one, so Add never meets a key
                        // that is already in the dictionary.
                        dicValues.Add(from.Date, count.Value);
                        from = from.AddDays(1);
                    }
                }
                else
                {
                    Tracer.Log("Domain not found in DB");
                }
            }
            Tracer.LogExit(dicValues.Count);
            return dicValues;
        }
        /// <summary>
        /// Looks for an event 4740 or 640 for the user on the given DC within ten seconds of the
        /// lockout time. It returns the first match, or null if the domain, the computer or the
        /// event is not found.
        /// </summary>
        public static EventLogWrapper GetLockoutEventLogWrapper(string domainName, string targetDCName, string userName, DateTime lockouttime)
        {
            Tracer.LogEntrace(domainName, targetDCName, userName, lockouttime);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    Computer computer = db.Computers.FirstOrDefault(item => item.DomainId == domain.DomainId && item.Name == targetDCName);
                    if (computer != null)
                    {
                        // The window includes both ends. Example: a lockout at 12:00:00 matches
                        // rows from 11:59:50 through 12:00:10. There is no ordering, so when
                        // several rows fall in the window, any one of them may come back.
                        EventLog eventLogWrapper = db.EventLogs.Where(item => item.Computer == computer && 
                            item.UserName == userName && 
                            (item.EventId == 4740 || item.EventId == 640) && 
                            item.TimeGenerated >= lockouttime.AddSeconds(-10) && item.TimeGenerated <= lockouttime.AddSeconds(10)).FirstOrDefault();
                        if (eventLogWrapper != null)
                        {
                            Tracer.LogExit();
                            return GetEventLogWrapperFromEventLog(eventLogWrapper);
                        }
                        else
                        {
                            Tracer.Log("Event log not found, returning null");
                        }
                    }
                    else
                    {
                        Tracer.Log("Computer  not found ");
                    }
                }
                else
                {
                    Tracer.Log("domain not found in DB");
                }
            }
            Tracer.LogExit("null");
            return null;
        }

        /// <summary>
        /// Turns one stored row back into a wrapper. The message is split on "\n" with empty
        /// entries removed, so blank lines are lost along the way: the lines "a", "" and "b" come
        /// back as only "a" and "b".
        /// </summary>
        private static EventLogWrapper GetEventLogWrapperFromEventLog(EventLog eventLog)
        {          
                EventLogWrapper eventLogWrapper = new EventLogWrapper();
                eventLogWrapper.EventID = eventLog.EventId;
                eventLogWrapper.DCName = eventLog.MachineName;
                eventLogWrapper.RecordID = eventLog.RecordId;
                eventLogWrapper.SourceHostName = eventLog.SourceIP;
                eventLogWrapper.TimeGenerated = eventLog.TimeGenerated;
                eventLogWrapper.UserName = eventLog.UserName;
                // Message must not be null, or Split throws.
                eventLogWrapper.Message = eventLog.Message.Split(new string[]{"\n"},StringSplitOptions.RemoveEmptyEntries);
                eventLogWrapper.Reason = eventLog.Reason;
                eventLogWrapper.PreauthFailureCode = eventLog.PreauthFailureCode;
                Tracer.LogExit("successful retreival of eventlog wrapper:" + eventLogWrapper.EventID.ToString());
                return eventLogWrapper;
        }

        /// <summary>
        /// Does the same field copying as the converter for a single row, for each row in order, so
        /// the output list keeps the input's newest-first order.
        /// </summary>
        private static List<EventLogWrapper> GetEventLogWrapperFromEventLog(List<EventLog> lstEventLogs)
        {
            Tracer.LogEntrace(lstEventLogs.Count);
            List<EventLogWrapper> lstEventLogWrappers = new List<EventLogWrapper>();
            EventLogWrapper eventLogWrapper;
            foreach (EventLog eventLog in lstEventLogs)
            {
                eventLogWrapper = new EventLogWrapper();
                eventLogWrapper.EventID = eventLog.EventId;
                eventLogWrapper.DCName = eventLog.MachineName;
                eventLogWrapper.RecordID = eventLog.RecordId;
                eventLogWrapper.SourceHostName = eventLog.SourceIP;
                eventLogWrapper.TimeGenerated = eventLog.TimeGenerated;
                eventLogWrapper.UserName = eventLog.UserName;
                eventLogWrapper.Message = eventLog.Message.Split(new string[] {"\n"}, StringSplitOptions.RemoveEmptyEntries);
                eventLogWrapper.Reason = eventLog.Reason;
                eventLogWrapper.PreauthFailureCode = eventLog.PreauthFailureCode;
                lstEventLogWrappers.Add(eventLogWrapper);
            }

            Tracer.LogExit(lstEventLogWrappers.Count);
            return lstEventLogWrappers;
        }

        /// <summary>
        /// Looks up the row by EventLogId alone. The domain name only has to exist; the row itself
        /// is not limited to that domain or to any controller. Returns null if either lookup fails.
        /// </summary>
        public static EventLogWrapper GetEventLogWrapperFromDBEventsLogsRowID(string domainName, long rowID)
        {
            Tracer.LogEntrace(domainName, rowID);
            EventLogWrapper eventLogWrapper = null;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                QuaberioDBDataContext db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.FirstOrDefault(item => item.Name == domainName);
                if (domain != null)
                {
                    EventLog eventLog = db.EventLogs.FirstOrDefault(item => item.EventLogId == rowID);
                    if (eventLog != null)
                        eventLogWrapper = GetEventLogWrapperFromEventLog(eventLog);
                    else
                        Tracer.Log("Could not find the failure event on database");
                }
                else
                {
                    Tracer.Log("Domain is null");
                }
            }
            Tracer.LogExit();
            return eventLogWrapper;
        }
    }
}
