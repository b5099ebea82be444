/*
 * Describes to the REST client how to reach the provisioning operations endpoint without
 * credentials. The base URI is read from the shared settings on every access, authentication is a
 * fresh NoHttpAuthentication, and headers are a new empty dictionary each time. It shares BaseUri
 * with ProvisioningAppProvisioningOperationsRestService and differs from it only in name and
 * authentication.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations
{
    using alroZa.RestClient;
    using alroZa.RestClient.Authentication;
    using System;
    using System.Collections.Generic;

    /// <summary>Rest service settings for the provisioning client service without tokens for none auth endpoints</summary>
    // Generated with microservice client generator 4.2.1.0
    public class ProvisioningAppProvisioningOperationsNoAuthRestService : IRestService
    {
        /// <summary>
        /// Differs from the bearer-token service's name, so the two services, which point at the
        /// same base URI, still report distinct names.
        /// </summary>
        public const string RestName = "ProvisioningAppProvisioningOperationsNoAuthRestService";

        private readonly CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings.IProvisioningAppClientSettings _settings;

        /// <summary>
        /// No null check is made, so a null settings only surfaces as an exception when BaseUri is
        /// first read.
        /// </summary>
        public ProvisioningAppProvisioningOperationsNoAuthRestService(CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings.IProvisioningAppClientSettings settings)
        {
            _settings = settings;
        }

        /// <inheritdoc />
        public string Name => ProvisioningAppProvisioningOperationsNoAuthRestService.RestName;

        /// <inheritdoc />
        public System.Uri BaseUri => _settings.ProvisioningOperationsUri;

        /// <inheritdoc />
        public HttpAuthentication Authentication => new NoHttpAuthentication();

        /// <inheritdoc />
        public Dictionary<string, string> CustomHeaders => new Dictionary<string, string>();
    }
}
