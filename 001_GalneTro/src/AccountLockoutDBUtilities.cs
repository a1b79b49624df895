/*
 * Keeps the lockout tool's database records through LINQ to SQL, with one DBWrapper context opened
 * and disposed per call. The usual write order is set by the shared keys.
 * UpdateLockedAccountDetail stores a lockout and returns its LockedItemId.
 * UpdateLockoutReasonTable hangs failed-logon events off that id.
 * GetLockoutReasonTableIDForThisLockedAccountId finds an event's ReasonID by its time, and
 * UpdatePossibleLockoutSources files the candidate machines under the locked item, reason or event
 * log id. Every public method except GetLockoutReasonTableIDForThisLockedAccountId first checks
 * that the domain name exists in DomainDBs and only logs when it does not. Reads map stored rows
 * to LockoutUserDetail, working out the time left until automatic unlock.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using ElreVan.Utilities;

namespace GalneTro
{
    /// <summary>
    /// Class to provide DB operations for Account Lockout Analyzer
    /// </summary>
    public class AccountLockoutDBUtilities
    {
        /// <summary>
        /// To Update Locked Account Detail for new LockoutUserDetail stored, or just modification of AccountStatus in the LockedAccountDetails table
        /// </summary>
        /// <param name="lockoutUserDetail"></param>
        /// <returns>Returns the Locked ItemId and set the flag about already stored or new record.</returns>
        public static Int64 UpdateLockedAccountDetail(LockoutUserDetail lockoutUserDetail, AccountStatus accountStatus, out bool isAlreadyStored)
        {
            // Logs the account name before anything else, so a null lockoutUserDetail fails here
            // before any database work.
            Tracer.LogEntrace(lockoutUserDetail.samAccountName, accountStatus);
            // Stays -1 when the domain is unknown, so callers can tell that nothing was stored.
            Int64 lockedItemId = -1;
            isAlreadyStored = false;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;

                var domainDB = db.DomainDBs.Where(d => d.Name == lockoutUserDetail.domainName).FirstOrDefault();
                if (domainDB != null)
                {
                    // A lockout is identified by user name, exact lockout time and domain name
                    // together. The same user locked again at another time therefore gets a new
                    // row, while a repeat report of the same lockout reuses the row.
                    var lockedItem = db.LockedAccountDetails.Where(i => i.UserName == lockoutUserDetail.samAccountName && i.LockoutTime == lockoutUserDetail.lockoutTime && i.DomainDB.Name == lockoutUserDetail.domainName).FirstOrDefault();
                    //new entry
                    if (lockedItem == null)
                    {
                        // The casts turn the detail's values into the column types, so
                        // lockoutTime, lockoutDuration and lockoutThreshold must hold values for a
                        // new record.
                        lockedItem = new LockedAccountDetail()
                        {
                            UserName = lockoutUserDetail.samAccountName,
                            DCName = lockoutUserDetail.dcName,
                            DisplayName = lockoutUserDetail.displayName,
                            LockoutTime = (DateTime)lockoutUserDetail.lockoutTime,
                            LockoutDuration = (int)lockoutUserDetail.lockoutDuration,
                            LockoutThreshold = (int)lockoutUserDetail.lockoutThreshold,
                            SiteName = lockoutUserDetail.siteName,
                            Status = accountStatus.ToString(),
                            DomainId = domainDB.DomainId
                        };
                        db.LockedAccountDetails.InsertOnSubmit(lockedItem);
                        isAlreadyStored = false;
                        Tracer.Log("New Locked Account Entry");
                    }
                    else //updating existing entry in AccountStatus
                    {
                        // For a known lockout only Status changes; DC, site, display name and the
                        // other columns keep their first stored values.
                        lockedItem.Status = accountStatus.ToString();
                        isAlreadyStored = true;
                        Tracer.Log("Account Status Updated in Locked Account Details");
                    }
                    // Submitting before reading LockedItemId matters for a new row, whose id is
                    // assigned by the database during the insert.
                    db.SubmitChanges();
                    lockedItemId = lockedItem.LockedItemId;
                }
                else
                    Tracer.Log("There is no Domain added");
            }
            Tracer.LogExit(lockedItemId);
            return lockedItemId;
        }

        /// <summary>
        /// To change status from Locked To UnLocked for a particular user.
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="dcName"></param>
        /// <param name="samAccountName"></param>
        public static void ChangeAccountLockoutStatusToUnlocked(string domainName, string dcName, string samAccountName, string unlockedType)
        {
            Tracer.LogEntrace(domainName, dcName, samAccountName);
            
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                // The domain lookup only gates the update. The row match below uses user name, DC
                // name and the AccountLocked status, not the domain.
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // When several rows match, only the first one returned is updated.
                    LockedAccountDetail lockedItem = db.LockedAccountDetails.Where(i => i.UserName == samAccountName && i.DCName == dcName && i.Status == AccountStatus.AccountLocked.ToString()).FirstOrDefault();
                    if (lockedItem != null)
                    {
                        // The row leaves the locked list, so the user's next lockout gets a row of its own.
                        lockedItem.Status = AccountStatus.AccountUnlocked.ToString();
                        lockedItem.UnlockedType = unlockedType;
                        // Stored in UTC, the same clock that GetTimeRemainingToUnlockAsTimeSpan
                        // uses when it compares against lockout times.
                        lockedItem.UnlockedTime = DateTime.Now.ToUniversalTime();
                        Tracer.Log(samAccountName + " Account Status : " + lockedItem.Status);
                        db.SubmitChanges();
                    }
                    else
                        Tracer.Log("There is no such Locked Account");
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// To change status from Locked To UnLocked for a particular Domain.
        /// </summary>
        /// <param name="domainName"></param>
        public static void ChangeAccountLockoutStatusToUnlockedForThisDomain(string domainName)
        {
            Tracer.LogEntrace(domainName);

            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // Selects every row in this domain that is still AccountLocked. ToList returns
                    // an empty list rather than null, so with no matches the loop does nothing and
                    // the submit has nothing to save.
                    List<LockedAccountDetail> lsLockedItems = db.LockedAccountDetails.Where(i => i.Status == AccountStatus.AccountLocked.ToString() && i.DomainDB.DomainId == domain.DomainId).ToList();
                    if (lsLockedItems != null)
                    {
                        foreach(LockedAccountDetail lockedItem in lsLockedItems)
                            lockedItem.Status = AccountStatus.AccountUnlocked.ToString();
                        // One SubmitChanges covers the whole domain, so all rows are sent in a
                        // single save.
                        db.SubmitChanges();
                    }
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// To Get the locked in formation about a particular user with at a specific time.
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="samAccountName"></param>
        /// <param name="lockouttime"></param>
        /// <param name="accountStatus"></param>
        /// <returns></returns>
        public static LockoutUserDetail GetLockoutUserDetail(string domainName, string samAccountName, DateTime lockouttime, AccountStatus accountStatus)
        {
            Tracer.LogEntrace(domainName, samAccountName, lockouttime, accountStatus);
            LockoutUserDetail lockoutUserDetail = null;

            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // Unlike the other lookups, this one does not filter by domain and uses
                    // SingleOrDefault, which throws if more than one row matches user name,
                    // lockout time and status.
                    LockedAccountDetail lockedAccountDetail = db.LockedAccountDetails.Where(i => i.UserName == samAccountName && i.LockoutTime == lockouttime && i.Status == accountStatus.ToString()).SingleOrDefault();
                    if (lockedAccountDetail != null)
                    {
                        lockoutUserDetail = new LockoutUserDetail();
                        // The mapped result replaces the object created on the line before.
                        lockoutUserDetail = GetLockoutUserDetailWrapper(lockedAccountDetail);
                    }
                    else
                        Tracer.LogExit(samAccountName + " is not present in DB");
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            // Returns null when the domain or the row is missing.
            return lockoutUserDetail;
        }

        /// <summary>
        /// To Get locked in formation about the users for a period say last one day, this will be used for live update of lockout users in a tabular list.
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static List<LockoutUserDetail> GetLockoutUserDetailAsList(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from, to);
            List<LockoutUserDetail> lockedItemsList = new List<LockoutUserDetail>();

            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // Both ends of the range are inclusive and rows of every status are returned.
                    // For example, from 09:00 to 10:00 includes a lockout at exactly 10:00.
                    List<LockedAccountDetail> lsLockedAccountDetail = db.LockedAccountDetails.Where(i =>  i.DomainId == domain.DomainId && (i.LockoutTime >= from && i.LockoutTime <= to)).ToList();
                    if (lsLockedAccountDetail != null)
                        lockedItemsList = GetLockoutUserDetailWrapperAsList(lsLockedAccountDetail);
                    else
                        Tracer.Log("There is no locked account at this moment");
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit(lockedItemsList.Count);
            // Returns an empty list, never null, when the domain is unknown or nothing falls in
            // the range.
            return lockedItemsList;
        }

        /// <summary>
        /// To Get locked in formation about a sepcific user with their locked ID
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="lockedItemId"></param>
        /// <returns></returns>
        public static LockoutUserDetail GetLockoutUserDetailForThisLockedItemId(string domainName, Int64 lockedItemId)
        {
            Tracer.LogEntrace(domainName, lockedItemId);
            LockoutUserDetail lockoutUserDetail = null;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // The row is found by id alone; the domain name only has to exist, and the row
                    // may belong to any domain.
                    LockedAccountDetail lockedAccountDetail = db.LockedAccountDetails.Where(i => i.LockedItemId == lockedItemId).FirstOrDefault();
                    if (lockedAccountDetail != null)
                        lockoutUserDetail = GetLockoutUserDetailWrapper(lockedAccountDetail);
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit();
            // Null when the domain or the id is not found.
            return lockoutUserDetail;
        }

        /// <summary>
        /// To get number of items locked in a particular day
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static Dictionary<DateTime, int> GetLockedItemsWithDate(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from, to);
            int? count = null;
            Dictionary<DateTime, int> lockedItems = new Dictionary<DateTime, int>();
            // A copy of from is stepped one day at a time, so the loop keeps from's time of day.
            // For example, from Monday 10:00 to Wednesday 12:00 visits Monday, Tuesday and
            // Wednesday.
            DateTime fromDate = from;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // If from is later than to, the loop never runs and the result is empty.
                    while (fromDate <= to)
                    {
                        // One count query runs per day. Comparing the Date parts matches every
                        // lockout on that calendar day, whatever its time.
                        count = db.LockedAccountDetails.Where(i => i.LockoutTime.Date == fromDate.Date && i.DomainId == domain.DomainId).Count();
                        if (!count.HasValue)
                            count = 0;
                        // Keys are midnight dates. Days with no lockouts are still present with a
                        // count of 0, so the result has one entry per day in the range.
                        lockedItems.Add(fromDate.Date, count.Value);
                        fromDate = fromDate.AddDays(1);
                    }
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit(lockedItems.Count);
            return lockedItems;
        }

        /// <summary>
        /// To get list of LockoutReasonTable for locked Account
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="lockedItemId"></param>
        /// <returns></returns>
        public static List<LockoutReasonTable> GetLockoutReasonTableAsListForThisLockedItemId(string domainName, Int64 lockedItemId)
        {
            Tracer.LogEntrace(domainName, lockedItemId);
            List<LockoutReasonTable> lstLockoutReasons = new List<LockoutReasonTable>();
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    // Returns the stored reason rows directly, possibly an empty list. Like the id
                    // lookup above, the rows are not filtered by domain.
                    lstLockoutReasons = db.LockoutReasonTables.Where(i => i.LockedItemId == lockedItemId).ToList();
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit(lstLockoutReasons.Count);
            return lstLockoutReasons;
        }

        /// <summary>
        /// To update the LockoutReasonTable with Unique eventLogWrapper with LockedAccountDetails.LockedItemId
        /// </summary>
        /// <param name="lockedAccountId"></param>
        /// <param name="lstEventLogWrappers"></param>
        /// <returns></returns>
        public static Int64 UpdateLockoutReasonTable(Int64 lockedAccountId, List<EventLogWrapper> lstEventLogWrappers, string domainName)
        {
            // Reading Count here means a null event list throws before the database is opened.
            Tracer.LogEntrace(lockedAccountId, lstEventLogWrappers.Count, domainName);
            // Stays -1 when the domain is unknown or the event list is empty.
            Int64 reasonId = -1;

            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    foreach (EventLogWrapper eventLogWrapper in lstEventLogWrappers)
                    {
                        // An event counts as already stored when the locked item, event id and
                        // failure time all match. Feeding the same events again therefore does not
                        // create duplicates.
                        LockoutReasonTable lockoutReasonTable = db.LockoutReasonTables.Where(i => i.LockedItemId == lockedAccountId && i.EventId == eventLogWrapper.EventID && i.FailureTime == eventLogWrapper.TimeGenerated).FirstOrDefault();
                        //new entry
                        if (lockoutReasonTable == null)
                        {
                            lockoutReasonTable = new LockoutReasonTable()
                            {
                                LockedItemId = lockedAccountId,
                                EventId = eventLogWrapper.EventID,
                                FailureTime = eventLogWrapper.TimeGenerated,
                                SourceName = eventLogWrapper.SourceHostName,
                                RecordId = eventLogWrapper.RecordID,
                                Reason = eventLogWrapper.Reason,
                                PreauthFailureCode = eventLogWrapper.PreauthFailureCode
                            };
                            db.LockoutReasonTables.InsertOnSubmit(lockoutReasonTable);
                        }
                        else//updating existing entry
                            lockoutReasonTable.Reason = eventLogWrapper.Reason;

                        // Changes are submitted once per event, so each new row gets its ReasonID
                        // at once. The cost is one database round trip per event.
                        db.SubmitChanges();
                        // Each pass overwrites reasonId, so the method returns the ReasonID of the
                        // last event in the list, not of all of them.
                        reasonId = lockoutReasonTable.ReasonID;
                    }
                }
                else
                    Tracer.Log("There is no such Domain");
            }

            Tracer.LogExit(reasonId);

            return reasonId;
        }

        /// <summary>
        /// to Get Next RreasonTable ID , this method will be called only after successfull completion of
        /// UpdateLockedAccountDetail and UpdateLockoutReasonTable, so Id wil be always there , so there is no null checking.
        /// </summary>
        /// <param name="lockedAccountId"></param>
        /// <param name="lockoutWrapperTime"></param>
        /// <returns></returns>
        public static Int64 GetLockoutReasonTableIDForThisLockedAccountId(Int64 lockedAccountId, DateTime lockoutWrapperTime)
        {
            Tracer.LogEntrace(lockedAccountId, lockoutWrapperTime);
            Int64 reasonTableId = -1;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;

                // Matches on locked item and failure time only, so the time passed in must equal
                // the TimeGenerated stored by UpdateLockoutReasonTable. If two events share that
                // time, the first row found wins.
                LockoutReasonTable lockoutReasonTable = db.LockoutReasonTables.Where(i => i.LockedItemId == lockedAccountId && i.FailureTime == lockoutWrapperTime).FirstOrDefault();
                if (lockoutReasonTable != null)
                    reasonTableId = lockoutReasonTable.ReasonID;
            }
            Tracer.LogExit(reasonTableId);
            return reasonTableId;
        }

        /// <summary>
        /// To Update PossibleLockoutSources
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="possibleLockoutSources"></param>
        /// <param name="lockedAccountId"></param>
        /// <param name="reasonTableID"></param>
        /// <param name="eventLogId"></param>
        public static void UpdatePossibleLockoutSources(string domainName, PossibleLockoutSources possibleLockoutSources, Int64? lockedAccountId, Int64? reasonTableID, Int64? eventLogId)
        {
            Tracer.LogEntrace(domainName, lockedAccountId, reasonTableID, eventLogId);
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // Each entry maps a key to its host names. The entries are flattened into one
                    // text column, so readers get a single string back, not the dictionary.
                    foreach (KeyValuePair<string, List<string>> kvp in possibleLockoutSources.dictPossibleLockoutSources)
                    {
                        // Joining an empty host list gives an empty string, so keys with no host
                        // names are left out.
                        string hostNamesWithDomainName = string.Join(" , ", kvp.Value.ToArray());
                        //if no host Names found from DNS , do not store that IP
                        if(!string.IsNullOrEmpty(hostNamesWithDomainName))
                            sb.Append(kvp.Key).Append(" : ").Append(hostNamesWithDomainName).Append("|");
                    }
                    // When no entry has host names, this is an empty string, and that empty string
                    // is still saved.
                    string possibleSources = sb.ToString();
                    Tracer.Log("Possible Lockout Sources are : {0}", possibleSources);

                    PossibleSourcesTable possibleSourcesTable = null;
                    // An event log id takes priority. Only without it is the row keyed by the pair
                    // of locked item and reason id. GetPossibleLockoutSources uses the same
                    // choice, so reads find what was written here.
                    if (eventLogId != null)
                        possibleSourcesTable = db.PossibleSourcesTables.Where(i => i.EventLogID == eventLogId).FirstOrDefault();
                    else
                        possibleSourcesTable = db.PossibleSourcesTables.Where(i => i.LockedItemId == lockedAccountId && i.ReasonID == reasonTableID).FirstOrDefault();

                    // One row per key: a new row is inserted the first time, and later calls
                    // replace the stored text rather than append to it.
                    if (possibleSourcesTable == null)
                    {
                        possibleSourcesTable = new PossibleSourcesTable()
                        {
                            LockedItemId = lockedAccountId,
                            ReasonID = reasonTableID,
                            EventLogID = eventLogId,
                            PossibleSources = possibleSources
                        };
                        db.PossibleSourcesTables.InsertOnSubmit(possibleSourcesTable);
                    }
                    else
                        possibleSourcesTable.PossibleSources = possibleSources;

                    db.SubmitChanges();
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit();
        }

        /// <summary>
        /// To get the possible lockout sources for the locked account, reason table entry or event log entry
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="lockedAccountId"></param>
        /// <param name="reasonTableID"></param>
        /// <param name="eventLogId"></param>
        /// <returns></returns>
        public static string GetPossibleLockoutSources(string domainName, Int64? lockedAccountId, Int64? reasonTableID, Int64? eventLogId)
        {
            Tracer.LogEntrace(domainName, lockedAccountId, reasonTableID, eventLogId);
            string possibleSources = string.Empty;
            using (DBWrapper dbWrapper = new DBWrapper())
            {
                var db = dbWrapper.DB;
                DomainDB domain = db.DomainDBs.Where(d => d.Name == domainName).FirstOrDefault();
                if (domain != null)
                {
                    PossibleSourcesTable possibleSourcesTable = null;
                    // Same key choice as UpdatePossibleLockoutSources: the event log id when
                    // given, otherwise the locked item and reason id pair.
                    if (eventLogId != null)
                        possibleSourcesTable = db.PossibleSourcesTables.Where(i => i.EventLogID == eventLogId).FirstOrDefault();
                    else
                        possibleSourcesTable = db.PossibleSourcesTables.Where(i => i.LockedItemId == lockedAccountId && i.ReasonID == reasonTableID).FirstOrDefault();
                    if (possibleSourcesTable != null)
                        possibleSources = possibleSourcesTable.PossibleSources;
                    else
                        Tracer.Log("There is no such possible sources");
                }
                else
                    Tracer.Log("There is no such Domain");
            }
            Tracer.LogExit();
            // Returns an empty string, not null, when the domain or the row is missing.
            return possibleSources;
        }
        /// <summary>
        /// Private method to convert lockedAccountDetail to LockoutUserDetail
        /// </summary>
        /// <param name="lstLockedAccountDetail"></param>
        /// <returns></returns>
        private static List<LockoutUserDetail> GetLockoutUserDetailWrapperAsList(List<LockedAccountDetail> lstLockedAccountDetail)
        {
            // Converts the rows in order, one to one, so the result has the same count as the
            // input.
            Tracer.LogEntrace(lstLockedAccountDetail.Count);
            List<LockoutUserDetail> lstlockoutUserDetail = new List<LockoutUserDetail>();
            foreach (LockedAccountDetail lockedAccountDetail in lstLockedAccountDetail)
                lstlockoutUserDetail.Add(GetLockoutUserDetailWrapper(lockedAccountDetail));

            Tracer.LogExit(lstlockoutUserDetail.Count);
            return lstlockoutUserDetail;
        }

        /// <summary>
        /// Maps a stored lockout row to LockoutUserDetail and works out the time remaining until
        /// unlock. Every caller runs it inside its DBWrapper using block, where the DomainDB
        /// association it reads is still available.
        /// </summary>
        private static LockoutUserDetail GetLockoutUserDetailWrapper(LockedAccountDetail lockedAccountDetail)
        {
            Tracer.LogEntrace("Entry of Locked Account is :" + lockedAccountDetail.UserName);
            LockoutUserDetail lockoutUserDetail = new LockoutUserDetail();
            lockoutUserDetail.domainName = lockedAccountDetail.DomainDB.Name;
            lockoutUserDetail.samAccountName = lockedAccountDetail.UserName;
            lockoutUserDetail.dcName = lockedAccountDetail.DCName;
            lockoutUserDetail.siteName = lockedAccountDetail.SiteName;
            lockoutUserDetail.displayName = lockedAccountDetail.DisplayName;
            lockoutUserDetail.lockoutTime = lockedAccountDetail.LockoutTime;
            lockoutUserDetail.lockoutDuration = lockedAccountDetail.LockoutDuration;
            lockoutUserDetail.lockoutThreshold = lockedAccountDetail.LockoutThreshold;
            //set locked duration
            lockoutUserDetail.timeRemainingToUnlock = GetTimeRemainingToUnlockAsTimeSpan(lockedAccountDetail.LockoutTime, lockedAccountDetail.LockoutDuration);
            lockoutUserDetail.lockedItemId = lockedAccountDetail.LockedItemId;
            // The unlock fields are copied only when set, so a row that was never unlocked leaves
            // LockoutUserDetail's own defaults in place.
            if (lockedAccountDetail.UnlockedTime.HasValue)
                lockoutUserDetail.unlockTime = lockedAccountDetail.UnlockedTime;
            if (!string.IsNullOrEmpty(lockedAccountDetail.UnlockedType))
                lockoutUserDetail.unlockType = lockedAccountDetail.UnlockedType;

            Tracer.LogExit();
            return lockoutUserDetail;
        }

        /// <summary>
        /// Returns the lockout duration, in minutes, minus the time since lockoutTime. Since the
        /// current UTC time is used, lockoutTime is treated as UTC. Nothing clamps the result, so
        /// after the lock has run out it comes back negative.
        /// </summary>
        private static TimeSpan? GetTimeRemainingToUnlockAsTimeSpan(DateTime lockoutTime, int lockoutDuration)
        {
            Tracer.LogEntrace(lockoutTime, lockoutDuration);
            // lockoutDuration is read as whole minutes, with 0 hours and 0 seconds.
            TimeSpan lockoutDurationTime = new TimeSpan(0, lockoutDuration, 0);
            DateTime currentTime = DateTime.Now.ToUniversalTime();
            //to remove milliseconds
            currentTime = currentTime.AddMilliseconds(-currentTime.Millisecond);
            //to get the time remaining
            TimeSpan timeRemainingToUnlock = lockoutDurationTime.Subtract(currentTime.Subtract(lockoutTime));

            Tracer.LogExit(timeRemainingToUnlock);
            return timeRemainingToUnlock;
        }
    }
}
