/*
 * Describes the same provisioning operations endpoint as
 * ProvisioningAppProvisioningOperationsNoAuthRestService, but authenticates with a bearer token.
 * Authentication builds a new BearerTokenHttpAuthentication on every access from the token
 * provider's Token at that moment. Even a long-lived instance therefore sends the provider's
 * current token rather than one captured at construction.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations
{
    using alroZa.Core.Configuration;
    using alroZa.Core.IoC;
    using alroZa.RestClient;
    using alroZa.RestClient.Authentication;
    using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
    using System.Collections.Generic;

    // Generated with microservice client generator 4.2.1.0
    [RegisterAsGlobalSingleton]
    public class ProvisioningAppProvisioningOperationsRestService : IRestService
    {
        /// <summary>
        /// Name reported for this service; it differs from the no-auth service's name even though
        /// both resolve BaseUri from the same settings value.
        /// </summary>
        public const string RestName = "ProvisioningAppProvisioningOperations";

        /// <summary>
        /// Kept as a reference and queried on each Authentication read. Whatever Token holds at
        /// that moment, null included, is what AuthorizationBearerToken receives.
        /// </summary>
        private readonly ITokenProvider _tokenProvider;
        private readonly CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings.IProvisioningAppClientSettings _settings;

        public ProvisioningAppProvisioningOperationsRestService(CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings.IProvisioningAppClientSettings settings, ITokenProvider tokenProvider)
        {
            _settings = settings;
            _tokenProvider = tokenProvider;
        }

        /// <inheritdoc />
        public string Name => ProvisioningAppProvisioningOperationsRestService.RestName;

        /// <inheritdoc />
        public System.Uri BaseUri => _settings.ProvisioningOperationsUri;

        /// <inheritdoc />
        public HttpAuthentication Authentication => new BearerTokenHttpAuthentication { AuthorizationBearerToken = _tokenProvider.Token };

        /// <inheritdoc />
        public Dictionary<string, string> CustomHeaders => new Dictionary<string, string>();
    }
}
