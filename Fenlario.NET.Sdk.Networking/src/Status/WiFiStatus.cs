/*
 * Reads Wi-Fi status. The base class confirms the interface is connected, then this class reads
 * the WLAN connection info and merges it with the IPv4 parameters into a WiFiInfo.
 */
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Gnp;
using System;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.Networking.Status
{
    class WiFiStatus : NetworkInterfaceStatus<WiFiInfo>
    {
        public WiFiStatus(IGnpChannel gnpChannel, Core.Types.ILogger logger = null)
            : base(gnpChannel, NetworkInterface.WiFi, logger)
        {
        }

        protected override IObservable<WiFiInfo> CreateInfo(NetworkInfo networkInfo)
        {
            // Runs only for a non-null status, as the base class ensures. Each WLAN reply produces
            // one WiFiInfo built on the same network info.
            return GnpChannel.Read(NetworkingCommands.WlanConnectionInfo).Select(wlanConnectionInfo =>
                    WiFiInfo.FromNetworkAndWlanConnectionInfo(networkInfo, wlanConnectionInfo));
        }
    }
}
