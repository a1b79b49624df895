/*
 * Names the numeric job states that a WMI job object reports, and waits for such a job to finish.
 * WaitToComplete takes the out parameters of a WMI method call that started a job and binds to the
 * job through the path in its "job" value. It refreshes the job once a second while the job is
 * Starting or Running. Any final state other than Completed, including New or Suspended, ends the
 * wait and logs the job's error code and description.
 */
using System;
using System.Runtime.CompilerServices;
using System.Management;
using System.Threading;
using ElreVan.Utilities;

namespace GalneTro
{
    public static class JobState
    {
        public const ushort New = 2;
        public const ushort Starting = 3;
        public const ushort Running = 4;
        public const ushort Suspended = 5;
        public const ushort ShuttingDown = 6;
        public const ushort Completed = 7;
        public const ushort Terminated = 8;
        public const ushort Killed = 9;
        public const ushort Exception = 10;
        public const ushort Service = 11;

        public static void WaitToComplete(ManagementBaseObject outParams, ManagementScope scope)
        {
            string jobReturn = (string)outParams["job"];

            using (ManagementObject myJob = new ManagementObject(scope, new ManagementPath(jobReturn), null))
            {
                myJob.Get();

                while ((ushort)myJob["JobState"] == JobState.Starting || (ushort)myJob["JobState"] == JobState.Running)
                {
                    Tracer.Log("Still running job {0}.", myJob["Name"]);
                    Thread.Sleep(1000);
                    myJob.Get();
                }

                ushort state = (ushort)myJob["JobState"];

                if (state != JobState.Completed)
                {
                    ushort errCode = (ushort)myJob["ErrorCode"];
                    Tracer.Log("Job ran longer than 1 second. Error code: {0}.", errCode);
                    Tracer.Log("Description of the occured error: {0}.", (string)myJob["ErrorDescription"]);
                }
            }

        }
    }
}
