using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking
{
    /// <summary>
    /// Values start at 1. There is no zero member, so a default(NetworkInterface) is not a valid
    /// interface.
    /// </summary>
    public enum NetworkInterface
    {
        /// <summary>
        /// Wired network interface
        /// </summary>
        Ethernet = 1,

        /// <summary>
        /// Wireless network interface
        /// </summary>
        WiFi = 2
    }
}

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Per-interface settings. The common settings in INetworkConfiguration apply to all interfaces
    /// alongside these.
    /// </summary>
    public interface INetworkInterfaceConfiguration
    {
        /// <summary>
        /// Which NetworkInterface that is being configured
        /// </summary>
        NetworkInterface NetworkInterface { get; }

        /// <summary>
        /// Configuration of used AuthenticationMethod on this NetworkInterface
        /// </summary>
        INetworkSetting<NetworkAuthenticationMethod> AuthenticationMethod { get; }

        /// <summary>
        /// Indicate if this NetworkInterface is enabled
        /// </summary>
        /// <returns>True if NetworkInterface is enabled</returns>
        Task<bool> IsEnabled();

        /// <summary>
        /// Enable or disable this NetworkInterface
        /// </summary>
        /// <param name="isEnabled">Pass true, to enable this NetworkInterface</param>
        Task SetEnabled(bool isEnabled);

        /// <summary>
        /// Indicate if this NetworkInterface is set up to use Dhcp
        /// </summary>
        /// <returns>True if Dhcp is enabled</returns>
        Task<bool> IsDhcpEnabled();

        /// <summary>
        /// Enable or disable Dhcp for this NetworkInterface
        /// </summary>
        /// <param name="isEnabled">Pass true, to enable Dhcp on this NetworkInterface</param>
        Task SetDhcpEnabled(bool isEnabled);

        /// <summary>
        /// Authenticaton with username and password
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="useCredentialsAuthentication">
        /// If true, then when credentials are accepted, the NetworkInterface will be configured to use credentials
        /// </param>
        Task AuthenticateWithCredentials(string username, string password, bool useCredentialsAuthentication = true);

        /// <summary>
        /// Deletes the username and password
        /// </summary>
        Task DeleteCredentials();

    }
}
