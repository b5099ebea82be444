using System.Threading.Tasks;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;
using Fenlario.NET.Sdk.Networking.Configuration.Ntp;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Settings shared by every interface, together with per-interface access through Ethernet and
    /// WiFi. The client identity installer can switch authentication to certificate; the device
    /// identity installer cannot.
    /// </summary>
    public interface INetworkConfiguration
    {
        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        IProxy Proxy { get; }

        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        INtpConfiguration Ntp { get; }

        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        IDeviceCertificateInstaller DeviceIdentityInstaller { get; }

        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        IRemoteManagementSystemSetting RemoteManagementSystem { get; }

        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        INetworkSetting<NetworkAuthenticationMethod> AuthenticationMethod { get; }

        /// <summary>
        /// Authentication with username and password on all NetworkInterfaces
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="useCredentialsAuthentication">
        /// If true, then when credentials are accepted, then all NetworkInterface will be set to use credentials
        /// </param>
        Task AuthenticateWithCredentials(string username, string password, bool useCredentialsAuthentication = true);

        /// <summary>
        /// Deletes the username and password
        /// </summary>
        Task DeleteCredentials();

        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        IDeviceCertificateInstaller NetworkClientIdentityInstaller { get; }

        /// <summary>
        /// All common network settings are applied to all NetworkInterfaces
        /// </summary>
        ICertificateInstaller NetworkServerIdentityInstaller { get; }

        /// <summary>
        /// Configuration and status for NetworkInterface.Ethernet
        /// </summary>
        INetworkInterfaceConfiguration Ethernet { get; }

        /// <summary>
        /// Configuration and status for NetworkInterface.WiFi
        /// </summary>
        INetworkInterfaceConfiguration WiFi { get; }
    }
}
