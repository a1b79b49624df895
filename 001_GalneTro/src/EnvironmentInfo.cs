/*
 * Facts about the machine the product runs on: whether it is joined to a domain, who is logged
 * on, and this machine as a host row. They ask Windows (the joined domain, the logged-on
 * identity) and throw where Windows is not there to answer.
 */
using System;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Security.Principal;

namespace GalneTro
{
    public static class EnvironmentInfo
    {
        /// <summary>True when this computer is joined to a domain (Windows says "not found" otherwise).</summary>
        public static bool IsMachineConnectedToDomain()
        {
            try
            {
                using (Domain.GetComputerDomain())
                    return true;
            }
            catch (ActiveDirectoryObjectNotFoundException)
            {
                return false;
            }
        }

        /// <summary>The logged-on account as DOMAIN\user.</summary>
        public static string GetCurrentlyLoggedInUser()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                return identity.Name;
        }

        /// <summary>This machine as a host row: its name, its domain, whether it is a controller of that domain.</summary>
        public static HostDetail GetInstalledMachineHostDetail()
        {
            var host = new HostDetail();
            using (Domain domain = Domain.GetComputerDomain())
            {
                host.domainName = domain.Name;
                host.hostName = Dns.GetHostEntry(Environment.MachineName).HostName;
                foreach (DomainController dc in domain.DomainControllers)
                    if (string.Equals(dc.Name, host.hostName, StringComparison.OrdinalIgnoreCase))
                        host.isDomainController = true;
            }
            host.pingStatus = "Connected";
            return host;
        }
    }
}
