/*
 * Collects new event-log records from domain controllers, one collector at a time. It pings each
 * DC in the instance's list and reads the last record ID saved for that domain and DC. It asks
 * APIEventLogUtilities for the newest record ID and stores that ID back when it has moved on. A
 * static writer lock makes collectors on different threads run in turn. Each thread records its
 * ManagedThreadId in a shared status dictionary once it has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalneTro;
using ElreVan.Utilities;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace AccountLockoutNotifier
{
    /// <summary>
    /// This class runs for each DC. So it will have lst of one element only.
    /// This class is used to run events collection thread one at a time for each DC.
    /// </summary>
    public class APICollectEventsWithThread
    {
        /// <summary>
        /// Public and filled by the caller before CollectEventsForThisLstDcDetails runs; each entry
        /// is processed in list order.
        /// </summary>
        public List<DCDetails> lstDCDetails = new List<DCDetails>();
        /// <summary>
        /// Keyed by ManagedThreadId as a string; a thread's entry is set to true only after its
        /// whole list has been processed. It is written only while the writer lock is held.
        /// </summary>
        public static Dictionary<string, bool> dictThreadStatus = new Dictionary<string, bool>();
        /// <summary>
        /// Static, so a single lock is shared by every instance and only one thread collects at a
        /// time.
        /// </summary>
        static ReaderWriterLock rwlCollectingEvents = new ReaderWriterLock();

        [MethodImpl(MethodImplOptions.NoInlining)]
        void CollectEventsForThisDCDetail(DCDetails dcDetail)
        {
            try
            {
                // Anything other than a case-insensitive "Reachable" skips collection for this DC.
                // The end-of-thread line below is still written.
                string IPMachineStatus = IPUtilities.PingMachineStatus(dcDetail.dcName);
                if (IPMachineStatus.Equals("Reachable", StringComparison.InvariantCultureIgnoreCase))
                {
                    uint lastRecordID_Current = 0;
                    List<EventLogWrapper> collectedEventList = new List<EventLogWrapper>();

                    // The saved position is looked up per domain and DC pair, so DCs with the same
                    // name in different domains keep separate positions.
                    uint lastRecordID = DomainControllersSettings.GetLastRecordIDForThisDC(dcDetail.domainName, dcDetail.dcName);
                    Tracer.Log("Last Record ID = {0}", lastRecordID);

                    // lastRecordID_Current is passed by ref and receives the newest record ID,
                    // starting from 0.
                    APIEventLogUtilities.UpdateMostRecentDCEvents(dcDetail.scopeDetails, dcDetail.dcName, lastRecordID, ref lastRecordID_Current);

                    Tracer.Log("found Event list size : {0}", collectedEventList.Count());
                    // An unchanged record ID means nothing new arrived, so neither the database
                    // nor the saved position is touched.
                    if (lastRecordID_Current == lastRecordID)
                    {
                        Tracer.Log("No new event found on the dc {0}, hence skipping next steps as of now.", dcDetail.dcName);
                    }
                    else
                    {
                        Tracer.Log("new event found list size : {0}", collectedEventList.Count);

                        //update the event log in database
                        if (0 < collectedEventList.Count)
                            EventLogDBUtilities.UpdateEventLog(dcDetail.domainName, dcDetail.dcName, collectedEventList);

                        //also perform the last record where the collection of event log has happened.
                        DomainControllersSettings.SetLastRecordIDForThisDC(dcDetail.domainName, dcDetail.dcName, lastRecordID_Current, DateTime.Now);
                    }
                }
                Thread td = Thread.CurrentThread;
                Constants.WriteOnFile("Collecting AD Events thread End Avaliable DC Name =    " + td.ManagedThreadId.ToString() + " DC name - " + dcDetail.dcName);
            }
            catch (Exception e)
            {
                // Every exception is logged and swallowed, so one failing DC does not stop the
                // loop in the caller from moving on to the next DC.
                Tracer.LogException(e);
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// This is thr collect events function for each of DC
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CollectEventsForThisLstDcDetails()
        {
            // A timeout of -1 waits indefinitely until no other collector holds the lock.
            rwlCollectingEvents.AcquireWriterLock(-1);

            foreach (DCDetails dcDetail in lstDCDetails)
            {
                CollectEventsForThisDCDetail(dcDetail);
            }
            Thread thd = Thread.CurrentThread;
            // The flag is set only after every DC in the list has been tried, including DCs that
            // were unreachable or threw.
            APICollectEventsWithThread.dictThreadStatus[thd.ManagedThreadId.ToString()] = true;

            Constants.WriteOnFile("Collecting AD Events thread End DCThreadID  =    " + thd.ManagedThreadId.ToString() + "");

            rwlCollectingEvents.ReleaseWriterLock();
        }

    }
}
