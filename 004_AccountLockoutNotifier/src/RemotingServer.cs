/*
 * Opens a TCP remoting channel on the configured default port and publishes EventAnalyzer there as
 * "analyzer.soap". A new EventAnalyzer is created for each remote call. Start must run once before
 * clients can connect.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace AccountLockoutNotifier
{
    class RemotingServer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Start()
        {
            IDictionary props = new Hashtable();
            props["port"] = GetPort();
            props["name"] = "tcpremotesample";
            // Other sockets may bind the same port as well.
            props["exclusiveAddressUse"] = "false";

            // create and register our channel
            TcpChannel chanel = new TcpChannel( props, null, null);
            // Mono cannot secure a TCP channel and throws when asked to; .NET Framework secures it.
            ChannelServices.RegisterChannel(chanel, Type.GetType("Mono.Runtime") == null);

            // register our service
            RemotingConfiguration.RegisterWellKnownServiceType(
              typeof(EventAnalyzer),
              "analyzer.soap",
              WellKnownObjectMode.SingleCall);

            // With custom errors off, remote callers receive the full exception details rather
            // than a generic message.
            RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPort()
        {
            // The port comes only from a constant; there is no configuration lookup.
            return GalneTro.CommonVariableConstants.defaultPortNum;
        }
    }
}
