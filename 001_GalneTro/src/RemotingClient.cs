using System;
using System.Configuration;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace ElreVanAccountLockoutAnalyzerInterface
{
    /// <summary>
    /// The site's link to the notifier service: registers one TCP client channel per application
    /// and hands out proxies to the service's EventAnalyzer at the address that the setting
    /// "EventAnalyzerUrl" names (else tcp://localhost:8090/analyzer.soap).
    /// </summary>
    public class RemotingClient
    {
        private static readonly object sync = new object();
        private static RemotingClient instance;
        private readonly string url;

        private RemotingClient()
        {
            url = ConfigurationManager.AppSettings["EventAnalyzerUrl"] ?? GalneTro.CommonVariableConstants.localHostPath + "/analyzer.soap";
            // Mono cannot secure a TCP channel; the .NET Framework client asks for security as the service does.
            ChannelServices.RegisterChannel(new TcpClientChannel(), Type.GetType("Mono.Runtime") == null);
        }

        public static RemotingClient GetInstance()
        {
            lock (sync)
            {
                if (instance == null)
                    instance = new RemotingClient();
                return instance;
            }
        }

        public IEventAnalyzerInterface GetEventAnalyzer()
        {
            return (IEventAnalyzerInterface)Activator.GetObject(typeof(IEventAnalyzerInterface), url);
        }
    }
}
