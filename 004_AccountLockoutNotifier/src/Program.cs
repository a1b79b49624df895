/*
 * Runs the lockout notifier as a Windows service and provides two timer-driven collectors that,
 * once a minute, read new security events from the domain controllers of every watched scope.
 * APIEventUpdater walks the controllers one at a time on the timer thread, pinging each first and
 * saving the highest record ID reported back. APIEventUpdaterWithThread instead builds one
 * DCDetails entry per controller, splits them into batches, runs each batch on its own thread and
 * waits for every batch to finish. Both turn their timer off during a run and back on afterwards,
 * so runs never overlap, and Start must run before Stop because Stop uses the timer Start creates.
 */
using ElreVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;

namespace AccountLockoutNotifier
{
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void Main(string[] args)
        {
            // The trace file is set up only when debug is enabled in the shared constants.
            if(GalneTro.Constants.IsDebugEnabled) Tracer.InitializeTracing("ElreVanAccountLockoutNotifier.txt");
            Tracer.LogEntrace("Main");
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new ElreVanAccountLockoutNotifier() 
			};
            // ServiceBase.Run hands control to the service control manager and returns only after
            // the service has stopped.
            ServiceBase.Run(ServicesToRun);
        }
    }

    /// <summary>
    /// Timer-driven collector that spreads the controllers of all watched domains across several
    /// worker threads for each one-minute run.
    /// </summary>
    public class APIEventUpdaterWithThread
    {
        /// <summary>
        /// Created by StartCollectEventsUsingAPIWithThread and stays null until then.
        /// </summary>
        static System.Timers.Timer timerCollectingEvents = null;
        static System.Threading.ReaderWriterLock rwlCollectingEvents = new ReaderWriterLock();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void timerCollectingEvents_Elapsed(object sender, ElapsedEventArgs e)
        {
            Tracer.LogEntrace();
            // An Elapsed event can already be queued on another pool thread before the timer is
            // disabled, so the infinite-timeout writer lock keeps two runs from working at once.
            rwlCollectingEvents.AcquireWriterLock(-1);
            timerCollectingEvents.Enabled = false;
            APIUpdateEvents(System.DateTime.Now);
            // Setting the interval again after the work means the next run starts a full minute
            // after this one ends, not a minute after it began.
            timerCollectingEvents.Interval = 60000;
            timerCollectingEvents.Enabled = true;
            rwlCollectingEvents.ReleaseWriterLock();
            Tracer.LogExit();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void StartCollectEventsUsingAPIWithThread()
        {
          Tracer.LogEntrace("DateTime : ");
            // The first collection happens one minute after start, not immediately.
            timerCollectingEvents = new System.Timers.Timer(60000); //Every 1 minute
            timerCollectingEvents.Elapsed += new ElapsedEventHandler(timerCollectingEvents_Elapsed);
            timerCollectingEvents.Start();
            Tracer.LogExit(); 
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void StopAPIEventUpdater()
        {
            Tracer.LogEntrace();
            // Assumes StartCollectEventsUsingAPIWithThread has already created the timer.
            timerCollectingEvents.Enabled = false;
            timerCollectingEvents.Dispose();
            rwlCollectingEvents = null;
            Tracer.LogExit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void APIUpdateEvents(DateTime to)
        {
            Tracer.LogEntrace("APIUpdateEvents to : " + to);
            // Filled with one entry per controller of every watched domain, then drained batch by
            // batch into the worker threads.
            List<DCDetails> lstDcDetails = new List<DCDetails>();
            try
            {
                List<GalneTro.ScopeDetails> scopeWatchList = GalneTro.ScopeConfiguration.GetAllScopeDetailsAsList();
                foreach (GalneTro.ScopeDetails details in scopeWatchList)
                {
                    List<string> lstDomainControllers = DomainControllersSettings.GetDomainControllersToUse(details.DomainName);
                    foreach (string dcName in lstDomainControllers)
                    {
                        try
                        {
                            // A failure while reading one controller's settings drops only that
                            // controller; the rest are still queued.
                            DCDetails dcDetails = new DCDetails();
                            dcDetails.domainName = details.DomainName;
                            dcDetails.dcName = dcName;
                            dcDetails.scopeDetails = details;
                            // The stored last record ID is read here, before any thread starts, so
                            // each worker gets the point to resume from.
                            dcDetails.dcsLasrRecoredID = DomainControllersSettings.GetLastRecordIDForThisDC(details.DomainName, dcName);
                            lstDcDetails.Add(dcDetails);
                        }
                        catch (Exception ex)
                        {
                            Tracer.LogException(ex);
                        }
                    }//Forach DCName
                }//foreach details
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }

            #region Collecting Events Using Threads

            // With no controllers found, no thread is started and the run ends at once.
            if (lstDcDetails.Count > 0)
            {
                #region Thread Distribution
                int MAXTHREAD = GalneTro.Constants.NumberOfThreads;
                // Example: 10 controllers and NumberOfThreads 4 give portion 2 and remains 2, so
                // the first thread takes 4 entries and three more threads take 2 each, making 4
                // threads in all.
                int portion = (lstDcDetails.Count / MAXTHREAD);
                int remains = (lstDcDetails.Count % MAXTHREAD);
                int count = (portion + remains);
                // The first batch also takes the remainder, so every later batch is exactly
                // portion entries long.
                List<DCDetails> dcDetails = lstDcDetails.GetRange(0, count);
                APICollectEventsWithThread ect = new APICollectEventsWithThread();
                ect.lstDCDetails = dcDetails;

                //Create Thread		
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(ect.CollectEventsForThisLstDcDetails));
                // An entry of false marks this thread as still running; the wait loop below ends
                // only when no entry is false.
                APICollectEventsWithThread.dictThreadStatus[t.ManagedThreadId.ToString()] = false; 
                GalneTro.Constants.WriteOnFile("\n" + "Starting Thread 1 ");
                GalneTro.Constants.WriteOnFile("\n" + "Thread ID : " + t.ManagedThreadId.ToString() + ", List Count assigned : " + count);
                // Taken entries are removed from the front, so GetRange(0, ...) always gets the
                // next unassigned batch.
                lstDcDetails.RemoveRange(0, count);
                t.Start();

                // Each pass takes the next portion entries until the list is empty.
                while (lstDcDetails.Count > 0)
                {
                    dcDetails = lstDcDetails.GetRange(0, portion);
                    ect = new APICollectEventsWithThread();
                    ect.lstDCDetails = dcDetails;
                    //Create Thread  
                    t = new System.Threading.Thread(new System.Threading.ThreadStart(ect.CollectEventsForThisLstDcDetails));
                    APICollectEventsWithThread.dictThreadStatus[t.ManagedThreadId.ToString()] = false; 
                    GalneTro.Constants.WriteOnFile("\n" + "Thread ID : " + t.ManagedThreadId.ToString() + ", List Count assigned : " + portion);
                    lstDcDetails.RemoveRange(0, portion);
                    t.Start();
                }
                #endregion

                #region Wait for all to complete

                // Polls the shared status dictionary every five seconds while holding the caller's
                // writer lock, so no new run can begin until all batches report done.
                bool completed = false;
                while (!completed)
                {
                    completed = !(APICollectEventsWithThread.dictThreadStatus.ContainsValue(false));
                    Thread.Sleep(5000);
                }

                #endregion
            }

            #endregion
            
            Tracer.LogExit();
        }
    }

    /// <summary>
    /// The settings one worker thread needs to collect events from a single domain controller.
    /// </summary>
    public class DCDetails
    {
        public string domainName;
        public string dcName;
        /// <summary>
        /// Last event record ID already read from this controller, taken from the stored settings.
        /// </summary>
        public uint dcsLasrRecoredID;
        public GalneTro.ScopeDetails scopeDetails;
    }
    
    /// <summary>
    /// class updates events in background
    /// </summary>
    public class APIEventUpdater
    {
        static System.Timers.Timer timerCollectingEvents = null;
        static System.Threading.ReaderWriterLock rwlCollectingEvents = new ReaderWriterLock();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void timerCollectingEvents_Elapsed(object sender, ElapsedEventArgs e)
        {
            Tracer.LogEntrace();
            // Same lock-then-disable order as the threaded collector, for the same reason: a
            // queued Elapsed call cannot start a second run.
            rwlCollectingEvents.AcquireWriterLock(-1);
            timerCollectingEvents.Enabled = false;
            UpdateEventsUsingAPI(System.DateTime.Now);
            timerCollectingEvents.Interval = 60000;
            timerCollectingEvents.Enabled = true;
            rwlCollectingEvents.ReleaseWriterLock();
            Tracer.LogExit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void StartCollectEventsUsingAPI()
        {
            Tracer.LogEntrace("DateTime : "); 
            // As in the threaded collector, the first run starts one minute after start.
            timerCollectingEvents = new System.Timers.Timer(60000); //Every 1 minute
            timerCollectingEvents.Elapsed += new ElapsedEventHandler(timerCollectingEvents_Elapsed);
            timerCollectingEvents.Start();
            Tracer.LogExit(); 
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void StopAPIEventUpdater()
        {
            Tracer.LogEntrace();
            // Assumes StartCollectEventsUsingAPI has already created the timer.
            timerCollectingEvents.Enabled = false;
            timerCollectingEvents.Dispose();
            rwlCollectingEvents = null;
            Tracer.LogExit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void UpdateEventsUsingAPI(DateTime to)
        {
            Tracer.LogEntrace("UpdateEventsUsingAPI till : " + to);

            try
            {
                // The scope list is read again on every run, so changes to the watched domains
                // take effect on the next tick.
                List<GalneTro.ScopeDetails> scopeWatchList = GalneTro.ScopeConfiguration.GetAllScopeDetailsAsList();
                Tracer.Log("scopeWatchList : " , scopeWatchList);
                foreach (GalneTro.ScopeDetails scopeDetails in scopeWatchList)
                {
                    string domainName = scopeDetails.DomainName;
                    Tracer.Log("WatchList DomainName : " + domainName);
                    List<string> lstDomainControllers = DomainControllersSettings.GetDomainControllersToUse(domainName);
                    Tracer.Log("lstDomainControllers.Count : " , lstDomainControllers.Count);
                    Tracer.Log("lstDomainControllers : ");
                    foreach (string dcName in lstDomainControllers)
                    {
                        Tracer.Log("DCName : " , dcName);
                        System.Console.WriteLine("DCName : " + dcName);
                        try
                        {
                            {
                                // Controllers that do not answer the ping are skipped quietly, and
                                // their stored record ID is left unchanged.
                                string status = GalneTro.IPUtilities.PingMachineStatus(dcName);
                                if (status.Equals("Reachable", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Holds the record ID that UpdateMostRecentDCEvents reports
                                    // back by ref; it starts at 0 and is compared with the stored
                                    // ID below.
                                    uint reportedLastEvent = 0;
                                    List<GalneTro.EventLogWrapper> lstNewEvents = new List<GalneTro.EventLogWrapper>();
                                    uint dcsLasrRecoredID = DomainControllersSettings.GetLastRecordIDForThisDC(domainName, dcName);
                                    Tracer.Log("LastRecordID : " , dcsLasrRecoredID);
                                    System.Console.WriteLine("LastRecordID : " + dcsLasrRecoredID);
                                    DateTime sTime = DateTime.Now;
                                    // Collects the events newer than dcsLasrRecoredID for this
                                    // controller and scope, and reports the last record it
                                    // reached.
                                    GalneTro.APIEventLogUtilities.UpdateMostRecentDCEvents(scopeDetails, dcName, dcsLasrRecoredID, ref reportedLastEvent);
                                    Tracer.Log("Number of Events Collected : " , lstNewEvents.Count);
                                    System.Console.WriteLine("Number of Events Collected : " + lstNewEvents.Count + ", Time Taken : " + DateTime.Now.Subtract(sTime).ToString());
                                    sTime = DateTime.Now;
                                    // The stored ID is written only when it changed, together with
                                    // the current time; an equal ID means nothing new was read.
                                    if (reportedLastEvent == dcsLasrRecoredID)
                                        Tracer.Log("no new entries found for DC : " , dcName);
                                    else
                                        DomainControllersSettings.SetLastRecordIDForThisDC(domainName, dcName, reportedLastEvent, DateTime.Now);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing controller is logged and recorded in the error log, and
                            // the loop goes on with the next controller.
                            Tracer.LogException(ex);
                            GalneTro.ErrorLog.UpdateErrorDetails("While updating Events For " + dcName, ex);
                        }
                    }//Forach DCName
                }//foreach details
            }
            catch (Exception ex)
            {
                // An error outside the controller loop, such as while reading the scope list, ends
                // this run; the timer still restarts it a minute later.
                Tracer.LogException(ex);
            }
            Tracer.LogExit();
        }
    }
}
