using alroZa.RestClient;
using alroZa.RestClient.Authentication;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppInternalApi;

/// <summary>
/// Rest service of the provisioning app's internal API (SignalR connection, feature flags). Like the
/// provisioning operations, each request carries the token the provider holds at that moment.
/// </summary>
[RegisterAsGlobalSingleton]
public class ProvisioningAppInternalApiRestService(IProvisioningAppClientSettings settings, ITokenProvider tokenProvider) : IRestService
{
    public string Name => "ProvisioningAppInternalApi";

    public Uri BaseUri => settings.ProvisioningAppUri;

    public HttpAuthentication Authentication => new BearerTokenHttpAuthentication { AuthorizationBearerToken = tokenProvider.Token };

    public Dictionary<string, string> CustomHeaders => new();
}
