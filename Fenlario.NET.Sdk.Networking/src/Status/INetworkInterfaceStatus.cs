using System;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Status
{
    /// <summary>
    /// Byte values as sent by the device. The same codes cover cable and WiFi events.
    /// </summary>
    public enum NetworkEvent : byte
    {
        /// <summary>
        /// Network interface cable disconnected / WiFi disconnected
        /// </summary>
        Disconnected = 0x00,

        /// <summary>
        /// Network interface cable connected / WiFi connected
        /// </summary>
        Connected = 0x01,

        /// <summary>
        /// Network interface configuration changed - new IP address obtained
        /// </summary>
        IpAddressObtained = 0x02,

        /// <summary>
        /// Network interface configuration changed - IP address revoked
        /// </summary>
        IpAddressRevoked = 0x03,

        /// <summary>
        /// Network interface disabled
        /// </summary>
        InterfaceDisabled = 0x04,

        /// <summary>
        /// Network interface enabled
        /// </summary>
        InterfaceEnabled = 0x05
    }

    /// <summary>
    /// TInfo is bound to NetworkInfo so that both interfaces share one status shape.
    /// </summary>
    public interface INetworkInterfaceStatus<TInfo> where TInfo : NetworkInfo
    {
        /// <summary>
        /// NetworkInterface this status is about
        /// </summary>
        NetworkInterface NetworkInterface { get; }

        /// <summary>
        /// Network information as read from the device
        /// </summary>
        Task<TInfo> GetInfo();

        /// <summary>
        /// Indicates if the network is connected and the network change status completed
        /// </summary>
        Task<bool> IsConnected();

        /// <summary>
        /// Listen to network events
        /// </summary>
        IObservable<NetworkEvent> Events { get; }
    }
}
