namespace Fenlario.NET.Sdk.Networking.Status
{
    /// <summary>
    /// Ethernet reports basic NetworkInfo. WiFi reports the richer WiFiInfo.
    /// </summary>
    public interface INetworkStatus
    {
        /// <summary>
        /// Status of NetworkInterface.Ethernet
        /// </summary>
        INetworkInterfaceStatus<NetworkInfo> Ethernet { get; }

        /// <summary>
        /// Status of NetworkInterface.WiFi
        /// </summary>
        INetworkInterfaceStatus<WiFiInfo> WiFi { get; }
    }
}
