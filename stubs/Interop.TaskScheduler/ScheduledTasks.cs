// Stand-in for the old TaskScheduler COM wrapper library (Task Scheduler 1.0 of Windows XP and
// Server 2003, namespace TaskScheduler). It keeps the wrapper's members that GalneTro calls; the
// Task Scheduler 1.0 COM service that they drive exists only on Windows, so each of them throws
// here, as the wrapper does where the service cannot be reached.
using System;

namespace TaskScheduler
{
    public class ScheduledTasks : IDisposable
    {
        private readonly string machineName;

        public ScheduledTasks(string machineName)
        {
            this.machineName = machineName;
            throw NotReachable();
        }

        public string[] GetTaskNames()
        {
            throw NotReachable();
        }

        public Task OpenTask(string name)
        {
            throw NotReachable();
        }

        public void Dispose()
        {
            throw NotReachable();
        }

        private PlatformNotSupportedException NotReachable()
        {
            return new PlatformNotSupportedException("Task Scheduler 1.0 on " + machineName + " is reached through Windows COM, which this host does not have.");
        }
    }

    public class Task
    {
        public string Name { get; set; }

        public string AccountName { get; set; }

        public void Close()
        {
        }
    }
}
