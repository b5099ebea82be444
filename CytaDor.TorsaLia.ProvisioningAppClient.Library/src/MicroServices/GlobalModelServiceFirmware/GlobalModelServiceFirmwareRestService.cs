using alroZa.RestClient;
using alroZa.RestClient.Authentication;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using System;
using System.Collections.Generic;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.GlobalModelServiceFirmware
{
    /// <summary>
    /// Configures the base URI and any authentication and header
    /// specification for the global model service firmware rest service.
    /// </summary>
    public class GlobalModelServiceFirmwareRestService : IRestService
    {
        /// <summary>
        /// Key under which this rest service is registered and looked up; renaming it breaks any
        /// caller that resolves the service by this name.
        /// </summary>
        public const string RestName = "GlobalModelServiceFirmware";
        private readonly IProvisioningAppClientSettings _settings;

        /// <summary>
        /// Initiates a new instance of <see cref="GlobalModelServiceFirmwareRestService" />
        /// </summary>
        /// <param name="settings"><see cref="IProvisioningAppClientSettings"/></param>
        public GlobalModelServiceFirmwareRestService(IProvisioningAppClientSettings settings)
        {
            // Settings are read on every BaseUri access, so a changed firmware URI takes effect
            // without recreating this service.
            _settings = settings;
        }

        /// <inheritdoc />
        public string Name => RestName;

        /// <inheritdoc />
        public Uri BaseUri => _settings.GlobalModelServiceFirmwareUri;

        /// <inheritdoc />
        public HttpAuthentication Authentication => new NoHttpAuthentication();

        /// <inheritdoc />
        public Dictionary<string, string> CustomHeaders => new();
    }
}
