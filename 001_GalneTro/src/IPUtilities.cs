/*
 * Static helpers with no shared state, so each call stands alone. DNS resolves names both ways:
 * forward to the first address of a host, or backward from an address to a short machine name with
 * the domain suffix removed. A private check decides which of those paths an input needs. The
 * other helpers report a ping result as text, map an operating system caption to an OSType by
 * substring, and reduce qualified user names to the bare user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using ElreVan.Utilities;

namespace GalneTro
{
    public class IPUtilities
    {
        /// <summary>
        /// This name method returns the primary IP adress of the machine
        /// It takes machinename as parameter and from the name it finds the FQDN of the machine
        /// It uses the DNS.GetHostByname method to find the fqdn
        /// AddresList property gives all the adresses. Ipv6, ipv4 etc
        /// Currently returns the first entry.
        /// </summary>
        /// <param name="strMachineName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GettingPrimaryIPAddress(string strMachineName)
        {
            Tracer.LogEntrace(strMachineName);
            string ipAddress = string.Empty;
            IPHostEntry hostEntry;
            // An unresolvable name makes this lookup throw, and nothing here catches it, so the
            // exception reaches the caller.
            hostEntry = Dns.GetHostByName(strMachineName);
            IPAddress[] addr;
            addr = hostEntry.AddressList;
            // The first entry is taken as it comes, so whether it is IPv4 or IPv6 depends on the
            // order in which DNS lists the addresses.
            ipAddress = addr[0].ToString();
            Tracer.LogExit("IPAddress" + ipAddress);
            return ipAddress;
        }

        /// <summary>
        /// This method returns the fqdn of the local machine.if there is no domain name it will just return the machine name.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalMachinsFQDN()
        {
            Tracer.LogEntrace();
            string domainName = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string hostName = Dns.GetHostName();
            string fqdn = "";
            // For host "pc1" and domain "corp.local" the suffix is appended to give
            // "pc1.corp.local"; a host name that already contains the domain is returned
            // unchanged.
            if (!hostName.Contains(domainName))
                fqdn = hostName + "." + domainName;
            else
                fqdn = hostName;
            Tracer.LogExit(fqdn);
            return fqdn;
        }

        /// <summary>
        /// This method doesn't return fqdn
        /// If the host name is an IP address then it resolves it to the machine name
        /// and removes the domain name from it.
        /// </summary>
        /// <param name="hostName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMachineNameFromIPAddress(string hostName, string domainName)
        {
            Tracer.LogEntrace(hostName, domainName);
            string machineName = hostName;
            // Only numeric input gets a reverse lookup; a name takes the suffix-trimming branch
            // instead.
            if (IsIPAddress(hostName))
            {
                try
                {
                    IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
                    machineName = hostEntry.HostName.ToLower();
                    if (!string.IsNullOrEmpty(domainName) && machineName.IndexOf(domainName, 0, StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        // Both sides are lower-cased, so the suffix is removed whatever its case:
                        // "PC1.Corp.Local" with domain "corp.local" becomes "pc1".
                        machineName = machineName.ToLower().Replace("." + domainName.ToLower(), "");
                    }
                }
                catch (Exception ex)
                {
                    // When the reverse lookup fails, the address string itself is returned as the
                    // machine name.
                    Tracer.LogException(ex);
                }
            }
            // sometime it reports the machine name like test.test.test.com
            // we will trim the domain name.
            else if (!string.IsNullOrEmpty(domainName) && hostName.Contains(domainName))
                machineName = machineName.Replace("." + domainName, "");
            Tracer.LogExit(machineName);
            return machineName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsIPAddress(string hostName)
        {
            Tracer.LogEntrace(hostName);
            bool bIsIPaddress = false;
            List<string> arrayOfNumbers = new List<string>();
            try
            {
                if (hostName.Contains(':'))
                {
                    arrayOfNumbers = hostName.Split(':').ToList<string>();
                    hostName = arrayOfNumbers[arrayOfNumbers.Count - 1];
                }
                arrayOfNumbers = hostName.Split('.').ToList<string>();
                foreach (string number in arrayOfNumbers)
                {
                    int.Parse(number);
                }
                bIsIPaddress = true;
            }
            catch (Exception)
            {
            }
            Tracer.LogExit(bIsIPaddress);
            return bIsIPaddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PingMachineStatus(string machineName)
        {
            Tracer.LogEntrace(machineName);
            string pingStatus = "Unreachable";
            // A new Ping is made on every call, with fragmentation disallowed and a fixed ASCII
            // payload.
            Ping ping = new Ping();
            PingOptions pingOpt = new PingOptions();
            pingOpt.DontFragment = true;
            string message = "Lets see if this ping is successful or not";
            byte[] messageBuffer = System.Text.Encoding.ASCII.GetBytes(message);
            // Send takes this timeout in milliseconds.
            int timeOut = 120;
            
            try
            {
                // A reply other than Success, such as TimedOut, leaves "Unreachable". An exception
                // returns its message instead, so callers receive one of two fixed words or an
                // error text.
                PingReply pingReply = ping.Send(machineName, timeOut, messageBuffer, pingOpt);
                if (pingReply.Status == IPStatus.Success)
                    pingStatus = "Reachable";
            }
            catch( Exception ex )
            {
                pingStatus = ex.Message;
            }
            finally
            {
                ping.Dispose();
            }
            Tracer.LogExit(pingStatus);
            return pingStatus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OSType GetOS(string operatingSystem)
        {
            Tracer.LogEntrace(operatingSystem);
            // The checks run in this order and the first match wins. "Microsoft Windows Server
            // 2008 R2 Enterprise" gives Server2008, and a caption matching none stays NotFound.
            OSType os = OSType.NotFound;
            if (operatingSystem.Contains("Server 2008"))
                os = OSType.Server2008;
            else if (operatingSystem.Contains("Server 2003"))
                os = OSType.Server2003;
            else if (operatingSystem.Contains("Windows XP"))
                os = OSType.WindowsXP;
            else if (operatingSystem.Contains("Windows Vista"))
                os = OSType.WindowsVista;
            else if (operatingSystem.Contains("Windows 7"))
                os = OSType.Windows7;
            Tracer.LogExit(os);
            return os;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetResolvedUserName(string userName)
        {
            string shortUserName = string.Empty;
            if (userName.Contains('@'))
                shortUserName = userName.Substring(0, userName.IndexOf('@'));
            else if (userName.Contains('\\'))
                shortUserName = userName.Remove(0, userName.IndexOf('\\') + 1);
            else
                shortUserName = userName;
            return shortUserName;
        }
    }    
}
