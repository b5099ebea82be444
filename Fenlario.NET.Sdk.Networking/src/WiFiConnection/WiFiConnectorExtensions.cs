/*
 * Convenience overloads for IWiFiConnector that fill in default timeouts: 9 seconds for scanning
 * and 40.5 seconds for connecting.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    public static class WiFiConnectorExtensions {
        private static readonly TimeSpan DefaultScanTimeout = TimeSpan.FromSeconds(9);
        private static readonly TimeSpan DefaultConnectTimeout = TimeSpan.FromSeconds(40.5);


        public static IObservable<IWiFiScanEntry> ScanForWiFiNetworks(this IWiFiConnector wiFiConnector) {
            return wiFiConnector.ScanForWiFiNetworks(DefaultScanTimeout);
        }


        public static Task ConnectToWiFiNetwork(this IWiFiConnector wiFiConnector,
            WiFiConnectionParameters connectionParameters) {
            // Only the timeout is supplied; results and errors come from the connector's own
            // overload.
            return wiFiConnector.ConnectToWiFiNetwork(connectionParameters, DefaultConnectTimeout);
        }
    }
}
