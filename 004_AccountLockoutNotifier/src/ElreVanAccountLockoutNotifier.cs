/*
 * Runs the lockout monitor as a Windows service: starting the service brings up the remoting
 * server and then arms a one-second timer. Each timer tick reads the monitoring scopes. While none
 * exist, the tick re-arms the timer at three seconds. Once scopes exist, it runs the setup calls
 * once, in a fixed order. The static timer is the only state shared between the start path and the
 * tick handler.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.Permissions;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Timers;
using System.Runtime.Remoting.Lifetime;
using System.DirectoryServices.ActiveDirectory;

namespace AccountLockoutNotifier
{
    #region Types
    class ElreVanAccountLockoutNotifier : ServiceBase
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created by StartFunction; the tick handler switches it off and back on to poll for
        /// scopes.
        /// </summary>
        static System.Timers.Timer timer_StartInitialSettings = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "ElreVanAccountLockoutNotifier";
        }

        private void timer_StartInitialSettings_Elapsed(object sender, ElapsedEventArgs e)
        {
            ElreVan.Utilities.Tracer.LogEntrace();
            // Switching the timer off first keeps a later tick from starting while this one is
            // still reading scopes or running setup.
            timer_StartInitialSettings.Enabled = false;
            Thread cthread = Thread.CurrentThread;
            // Raises the priority of the thread that is running this tick, before the setup calls.
            cthread.Priority = ThreadPriority.Highest;
            // A failed read is logged and counts as no scopes, so the timer polls again.
            List<GalneTro.ScopeDetails> lstScope = new List<GalneTro.ScopeDetails>();
            try
            {
                lstScope = GalneTro.ScopeConfiguration.GetAllScopeDetailsAsList();
            }
            catch (Exception ex)
            {
                ElreVan.Utilities.Tracer.LogException(ex);
                GalneTro.ErrorLog.UpdateErrorDetails("timer_StartInitialSettings_Elapsed", ex);
            }
            // With one or more scopes, setup runs and the timer stays off once setup completes.
            if (lstScope.Count > 0)
            {
                // The calls run in this order, and an exception skips every call after it. The
                // exception is logged and the timer is re-enabled so setup is tried again.
                try
                {
                    GalneTro.GeneralSettingUtilities.SetEmptyMessage();
                    GalneTro.HostUtilities.StartHostUtilitiesUpdation();
                    DomainControllersSettings.InitialUpdationOfDCSettings();
                    ElreVanAccountLockoutAnalyzer.UpdateInitiallyLockedAccounts();
                    ADChangeNotifier.StartRegisteringDcsForADNotification();
                    APIEventUpdater.StartCollectEventsUsingAPI();
                }
                catch (Exception ex)
                {
                    ElreVan.Utilities.Tracer.LogException(ex);
                    GalneTro.ErrorLog.UpdateErrorDetails("timer_StartInitialSettings_Elapsed", ex);
                    timer_StartInitialSettings.Interval = 3000;
                    timer_StartInitialSettings.Enabled = true;
                }
            }
            else
            {
                // With no scopes yet (or none read), the next check comes 3000 ms later, e.g.
                // ticks at 1 s, 4 s, 7 s.
                timer_StartInitialSettings.Interval = 3000;
                timer_StartInitialSettings.Enabled = true;
            }
            ElreVan.Utilities.Tracer.LogExit();
        }

        public ElreVanAccountLockoutNotifier()
        {
            InitializeComponent();
            // Lets the service receive system shutdown, stop, and pause/continue requests.
            this.CanShutdown = true;
            this.CanStop = true;
            this.CanPauseAndContinue = true;
        }

        public void StartFunction()
        {
            ElreVan.Utilities.Tracer.LogEntrace();
            // A remoting failure is logged and shown on the console, but the timer below is still
            // started.
            try
            {
                RemotingServer.Start();
                ElreVan.Utilities.Tracer.Log("Remoting server started.");
            }
            catch (Exception ex)
            {
                ElreVan.Utilities.Tracer.Log("Failed to start remoting server.");
                GalneTro.ErrorLog.UpdateErrorDetails("StartFunction", ex);
                ElreVan.Utilities.Tracer.LogException(ex);
                Console.WriteLine(ex.Message);
            }
            // The first scope check comes one second after start.
            timer_StartInitialSettings = new System.Timers.Timer(1000);
            timer_StartInitialSettings.Elapsed += new ElapsedEventHandler(timer_StartInitialSettings_Elapsed);
            timer_StartInitialSettings.Enabled = true;
            ElreVan.Utilities.Tracer.LogExit();
        }

        public void StopFunction()
        {
            ElreVan.Utilities.Tracer.LogEntrace();
            // Clears the same message that setup clears before its other steps.
            GalneTro.GeneralSettingUtilities.SetEmptyMessage();
            ElreVan.Utilities.Tracer.LogExit();
        }

        protected override void OnStart(string[] args)
        {
            ElreVan.Utilities.Tracer.LogEntrace();
            StartFunction();
            ElreVan.Utilities.Tracer.LogExit();
        }

        protected override void OnStop()
        {
            ElreVan.Utilities.Tracer.LogEntrace();
            StopFunction();
            ElreVan.Utilities.Tracer.LogExit();
        }
    }
    #endregion
}
