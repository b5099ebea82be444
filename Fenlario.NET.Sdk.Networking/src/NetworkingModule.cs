/*
 * Builds the networking objects for a device (configuration, status and Wi-Fi connector), each on
 * top of a new NetworkingGnpChannel wrapping the device's GNP channel, so they all get the longer
 * response timeouts.
 */
using System;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.Networking.Configuration;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;

namespace Fenlario.NET.Sdk.Networking {
    public class NetworkingModule {
        private readonly ILogger logger;

        private readonly Lazy<FilesModule> filesModule;


        public NetworkingModule(IApi api) {
            // The api must also implement IApiInternal; otherwise the as cast yields null and
            // reading Logger throws.
            logger = (api as IApiInternal).Logger;
            // The files module is built only on first use and then shared by every configuration
            // this module creates.
            filesModule = new Lazy<FilesModule>(() => new FilesModule(api));
        }


        public INetworkConfiguration CreateConfiguration(IDevice device) {
            var gnpChannel = GetGnpChannel(device);
            // The file explorer is created only when the configuration first asks for it.
            return new NetworkConfiguration(gnpChannel,
                new Lazy<IFileExplorer>(() => filesModule.Value.CreateFileExplorer(device)), logger);
        }


        public INetworkStatus CreateStatus(IDevice device) {
            return new NetworkStatus(GetGnpChannel(device), logger);
        }


        public IWiFiConnector CreateWiFiConnector(IDevice device) {
            // The connector gets its own configuration and a second channel wrapper around the
            // same device channel.
            return new WiFiConnector(CreateConfiguration(device), GetGnpChannel(device));
        }


        private static NetworkingGnpChannel GetGnpChannel(IDevice device) {
            return new NetworkingGnpChannel(device.GetGnpChannel());
        }
    }
}
