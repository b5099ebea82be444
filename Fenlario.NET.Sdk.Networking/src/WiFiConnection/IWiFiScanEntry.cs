using System.Collections.Generic;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection
{
    /// <summary>
    /// One network name grouping every access point that shares it. The Connect methods only build
    /// parameters; they do not connect. The password overloads are for networks where
    /// NeedsAccessProtocol is true, and the no-password overloads for open networks. Passing the
    /// wrong kind is reported with InvalidWiFiParametersReason: PasswordNeeded when a password is
    /// missing, NoPasswordNeeded when one is given but not needed. Use SupportsProtocol first,
    /// since a protocol that none of the access points offer cannot succeed.
    /// </summary>
    public interface IWiFiScanEntry
    {
        /// <summary>
        /// Name of the network / SSID
        /// </summary>
        string NetworkName { get; }

        /// <summary>
        /// List of Access Points with the same network name
        /// </summary>
        IReadOnlyList<WiFiAccessPoint> AccessPoints { get; }

        /// <summary>
        /// Check if this network needs an access protocol (WpaPersonal, WpaEnterprise, Wpa2Personal, Wpa2Enterprise) and a password.
        /// </summary>
        /// <returns>True if network needs an access protocol</returns>
        bool NeedsAccessProtocol();

        /// <summary>
        /// Checks if the provided protocol is present in any of the Access Points
        /// in this network
        /// </summary>
        /// <param name="protocol">Protocol to check if it's supported</param>
        /// <returns>True if the protocol is supported</returns>
        bool SupportsProtocol(WiFiConnectionProtocol protocol);

        /// <summary>
        /// Create connection parameters to allow connect this device to this network
        /// </summary>
        /// <param name="protocol">The Protocol needed for authentication</param>
        /// <returns>WiFiConnectionParameters that will allow this device to connect to this network</returns>
        WiFiConnectionParameters ConnectWithoutPassword(WiFiConnectionProtocol protocol);

        /// <summary>
        /// Create connection parameters to allow connect this device to this network
        /// </summary>
        /// <param name="accessProtocol">The Access Protocol needed for authentication</param>
        /// <returns>WiFiConnectionParameters that will allow this device to connect to this network</returns>
        WiFiConnectionParameters ConnectWithoutPassword(WiFiAccessProtocol accessProtocol);

        /// <summary>
        /// Create Connection Parameters to allow connect this device to this network
        /// </summary>
        /// <param name="protocol">The Protocol needed for authentication</param>
        /// <param name="password">The password needed for authentication</param>
        /// <returns>WiFiConnectionParameters that will allow this device to connect to this network</returns>
        WiFiConnectionParameters ConnectWithPassword(WiFiConnectionProtocol protocol, string password);

        /// <summary>
        /// Create Connection Parameters to allow connect this device to this network
        /// </summary>
        /// <param name="accessProtocol">The Access Protocol needed for authentication</param>
        /// <param name="password">The password needed for authentication</param>
        /// <returns>WiFiConnectionParameters that will allow this device to connect to this network</returns>
        WiFiConnectionParameters ConnectWithPassword(WiFiAccessProtocol accessProtocol, string password);
    }
}
