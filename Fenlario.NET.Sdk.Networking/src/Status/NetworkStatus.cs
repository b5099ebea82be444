using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking.Status
{  
    /// <summary>
    /// Each instance builds its own Ethernet and Wi-Fi status readers on the same channel and
    /// logger, so both interfaces query the device through one connection.
    /// </summary>
    internal class NetworkStatus : INetworkStatus
    {
        public INetworkInterfaceStatus<NetworkInfo> Ethernet { get; }
        public INetworkInterfaceStatus<WiFiInfo> WiFi { get; }

        public NetworkStatus(IGnpChannel gnpChannel, Core.Types.ILogger logger)
        {
            Ethernet = new EthernetStatus(gnpChannel, logger);
            WiFi = new WiFiStatus(gnpChannel, logger);
        }
    }
}
