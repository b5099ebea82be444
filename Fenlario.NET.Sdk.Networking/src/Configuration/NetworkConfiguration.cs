/*
 * Gathers a device's network settings behind one object, with every part sharing the same GNP
 * channel and, where files are involved, the same lazily created file explorer. The constructor
 * builds the Ethernet and WiFi interface configurations first, then a composite
 * authentication-method setting over both, and then the EAP client certificate installer, which
 * takes that composite as input; this makes the order of construction significant. The credential
 * methods fan out to both interfaces at once and finish only when both have finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;
using Fenlario.NET.Sdk.Networking.Configuration.Ntp;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Defines implementation for a <see cref="INetworkConfiguration" />
    /// </summary>
    internal class NetworkConfiguration : INetworkConfiguration
    {
        private readonly IGnpChannel gnpChannel;
        private readonly ILogger? logger;
        /// <summary>
        /// Holds exactly two entries, Ethernet then WiFi, fixed at construction. Both the composite
        /// authentication setting and OnAllInterfaces are built from this list.
        /// </summary>
        private readonly IReadOnlyList<INetworkInterfaceConfiguration> networkInterfaces;

        /// <summary>
        /// Initializes an instance of <see cref="NetworkConfiguration" />.
        /// </summary>
        /// <param name="gnpChannel">The underlying <c>Gnp</c> channel.</param>
        /// <param name="fileExplorer">The file explorer.</param>
        /// <param name="logger">Optional logger.</param>
        public NetworkConfiguration(IGnpChannel gnpChannel, Lazy<Files.IFileExplorer> fileExplorer, ILogger? logger = null)
        {
            this.gnpChannel = gnpChannel;
            this.logger     = logger;
            Ethernet        = NetworkInterfaceConfiguration.CreateEthernet(gnpChannel);
            WiFi            = NetworkInterfaceConfiguration.CreateWiFi(gnpChannel);

            networkInterfaces = new INetworkInterfaceConfiguration[]
            {
                Ethernet
              , WiFi
            };

            // Wraps each interface's own authentication-method setting in one setting. It also
            // receives a factory for ManyNetworkAuthenticationMethodsException, which is the error
            // raised when the interfaces do not share a single method.
            AuthenticationMethod = new CompositeNetworkSetting<NetworkAuthenticationMethod>
            (networkInterfaces
                .Select(nwInterface => nwInterface.AuthenticationMethod)
                .ToArray(),
                () => new ManyNetworkAuthenticationMethodsException());

            // This must come after AuthenticationMethod is assigned, because the composite is
            // passed in here; moved above, the installer would receive null.
            NetworkClientIdentityInstaller = DeviceCertificateInstaller.CreateEapClient(AuthenticationMethod, gnpChannel, fileExplorer);
            NetworkServerIdentityInstaller = new CertificateInstaller(CertificateData.ServerIdentity, gnpChannel, fileExplorer);
            RemoteManagementSystem         = new RemoteManagementSystemSetting(gnpChannel);
            Proxy                          = new Proxy(gnpChannel, fileExplorer);
            Ntp                            = new NtpConfiguration(gnpChannel, fileExplorer);
            DeviceIdentityInstaller        = DeviceCertificateInstaller.CreateDevice(gnpChannel, fileExplorer);
        }

        /// <inheritdoc />
        public IProxy Proxy { get; }

        /// <inheritdoc />
        public INtpConfiguration Ntp { get; }

        /// <inheritdoc />
        public IDeviceCertificateInstaller DeviceIdentityInstaller { get; }

        /// <inheritdoc />
        public IRemoteManagementSystemSetting RemoteManagementSystem { get; }

        /// <inheritdoc />
        public INetworkSetting<NetworkAuthenticationMethod> AuthenticationMethod { get; }

        /// <inheritdoc />
        public IDeviceCertificateInstaller NetworkClientIdentityInstaller { get; }

        /// <inheritdoc />
        public ICertificateInstaller NetworkServerIdentityInstaller { get; }

        /// <inheritdoc />
        public INetworkInterfaceConfiguration Ethernet { get; }

        /// <inheritdoc />
        public INetworkInterfaceConfiguration WiFi { get; }

        /// <summary>
        /// Task.WhenAll enumerates the lazy Select at once, so every interface's task is started
        /// before any is awaited. The tasks run concurrently, not one after another. The returned
        /// task faults if either interface's task faults, but it still waits for both to finish.
        /// </summary>
        private Task OnAllInterfaces(Func<INetworkInterfaceConfiguration, Task> exec)
        {
            return Task.WhenAll(networkInterfaces.Select(exec));
        }

        /// <inheritdoc />
        public Task AuthenticateWithCredentials(string username, string password, bool useCredentialsAuthentication = true)
        {
            // Ethernet and WiFi both receive the same username, password and flag.
            return OnAllInterfaces(networkInterface => networkInterface.AuthenticateWithCredentials(username
                                                                                                  , password
                                                                                                  , useCredentialsAuthentication));
        }

        /// <inheritdoc />
        public Task DeleteCredentials()
        {
            // Each interface overwrites its stored identity and password with empty strings and
            // leaves its authentication method unchanged.
            return OnAllInterfaces(networkInterface => networkInterface.DeleteCredentials());
        }
    }
}
