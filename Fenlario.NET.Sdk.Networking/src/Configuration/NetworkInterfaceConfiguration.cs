using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Defines implementation for a <see cref="INetworkInterfaceConfiguration" />.
    /// </summary>
    internal class NetworkInterfaceConfiguration : INetworkInterfaceConfiguration
    {
        /// <summary>
        /// Every read and write for this interface goes through this channel; the interface itself
        /// is identified by the sub-command bytes and NetworkInterface.
        /// </summary>
        private readonly IGnpChannel gnpChannel;
        private readonly IGnpReadWriteCommand<bool, bool> dhcp;
        private readonly IGnpReadWriteCommand<bool, bool> networkEnabled;

        /// <summary>
        /// Initializes an instance of <see cref="NetworkInterfaceConfiguration" />.
        /// </summary>
        /// <param name="networkInterface">The network interface.</param>
        /// <param name="dhcpSubCmd">The DHCP sub command.</param>
        /// <param name="networkEnabledSubCmd">The network enabled sub command.</param>
        /// <param name="gnpChannel">The underlying GNP channel.</param>
        public NetworkInterfaceConfiguration(NetworkInterface networkInterface
                                           , byte dhcpSubCmd
                                           , byte networkEnabledSubCmd
                                           , IGnpChannel gnpChannel)
        {
            NetworkInterface     = networkInterface;
            this.gnpChannel      = gnpChannel;
            dhcp                 = new BoolConfigGnpReadWriteCommand(dhcpSubCmd);
            networkEnabled       = new BoolConfigGnpReadWriteCommand(networkEnabledSubCmd);
            AuthenticationMethod = new AuthenticationMethodSetting(NetworkInterface, gnpChannel);
        }

        /// <summary>
        /// Create a instance of <see cref="INetworkInterfaceConfiguration" /> targeting ethernet interface.
        /// </summary>
        /// <param name="gnpChannel">The underlying GNP channel.</param>
        /// <returns>Instance of <see cref="INetworkInterfaceConfiguration" />.</returns>
        internal static INetworkInterfaceConfiguration CreateEthernet(IGnpChannel gnpChannel)
        {
            // The Ethernet DHCP and enable settings use sub-commands 176 and 179; WiFi uses 180
            // and 183. Each pair must stay distinct for each interface.
            return new NetworkInterfaceConfiguration(NetworkInterface.Ethernet
                                                   , NetworkingCommands.NetworkDhcpEthernetSubCmd
                                                   , NetworkingCommands.NetworkEnabledEthernetSubCmd
                                                   , gnpChannel);
        }

        /// <summary>
        /// Create a instance of <see cref="INetworkInterfaceConfiguration" /> targeting wifi interface.
        /// </summary>
        /// <param name="gnpChannel">The underlying GNP channel.</param>
        /// <returns>Instance of <see cref="INetworkInterfaceConfiguration" />.</returns>
        internal static INetworkInterfaceConfiguration CreateWiFi(IGnpChannel gnpChannel)
        {
            return new NetworkInterfaceConfiguration(NetworkInterface.WiFi
                                                   , NetworkingCommands.NetworkDhcpWlanSubCmd
                                                   , NetworkingCommands.NetworkEnabledWlanSubCmd
                                                   , gnpChannel);
        }

        /// <inheritdoc />
        public NetworkInterface NetworkInterface { get; }

        /// <inheritdoc />
        public INetworkSetting<NetworkAuthenticationMethod> AuthenticationMethod { get; }

        /// <inheritdoc />
        public Task<bool> IsDhcpEnabled()
        {
            // Only the first value emitted by the channel is used; the task completes as soon as
            // that value arrives.
            return gnpChannel.Read(dhcp).FirstAsync()
                              .ToTask();
        }

        /// <inheritdoc />
        public Task<bool> IsEnabled()
        {
            return gnpChannel.Read(networkEnabled).FirstAsync()
                              .ToTask();
        }

        /// <inheritdoc />
        public Task SetDhcpEnabled(bool isEnabled)
        {
            // The task completes on the first acknowledgement from the channel; any later
            // emissions are ignored.
            return gnpChannel.Write(dhcp, isEnabled).FirstAsync()
                              .ToTask();
        }

        /// <inheritdoc />
        public Task SetEnabled(bool isEnabled)
        {
            return gnpChannel.Write(networkEnabled, isEnabled).FirstAsync()
                              .ToTask();
        }

        /// <inheritdoc />
        public async Task AuthenticateWithCredentials(string username, string password, bool useCredentialsAuthentication = true)
        {
            // Identity and password are sent as two separate writes in this order. If the second
            // write fails, the identity has already been changed on the device.
            await gnpChannel.Write(NetworkingCommands.I8021xIdentity, ClientIdentity.Identity(NetworkInterface, username)).FirstAsync();
            await gnpChannel.Write(NetworkingCommands.I8021xIdentity, ClientIdentity.Password(NetworkInterface, password)).FirstAsync();

            // On device FenlarioLiteService doesn't set credentials and authentication type simultaneously
            // Perform these operations separately
            if (useCredentialsAuthentication)
            {
                // The method is switched only after both credential writes have completed, because
                // the device does not accept credentials and the authentication type at the same
                // time.
                await AuthenticationMethod.Update(NetworkAuthenticationMethod.Credentials);
            }
        }

        /// <inheritdoc />
        public Task DeleteCredentials()
        {
            // Overwrites the identity and password with empty strings and leaves the current
            // authentication method as it is.
            return AuthenticateWithCredentials(string.Empty, string.Empty, false);
        }
    }
}
