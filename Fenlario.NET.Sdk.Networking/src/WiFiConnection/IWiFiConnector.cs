using System;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection
{
    /// <summary>
    /// Entry point for all WiFi related device communication and network status changes
    /// </summary>
    public interface IWiFiConnector
    {
        /// <summary>
        /// Scan for WiFi networks around the device and observe the returned networks
        /// </summary>
        /// <param name="timeout">How long should the device scan</param>
        /// <returns>Observable list of networks found during a WiFi scan</returns>
        IObservable<IWiFiScanEntry> ScanForWiFiNetworks(TimeSpan timeout);

        /// <summary>
        /// Connects the device to a WiFi network
        /// </summary>
        /// <param name="connectionParameters">Parameters needed to establish a WiFi connection</param>
        /// <param name="timeout">How long should the device attempt to establish the connection before failing</param>
        /// <exception cref="WiFiConnectException">Fails with a specific reason</exception>
        Task ConnectToWiFiNetwork(WiFiConnectionParameters connectionParameters, TimeSpan timeout);
    }
}
