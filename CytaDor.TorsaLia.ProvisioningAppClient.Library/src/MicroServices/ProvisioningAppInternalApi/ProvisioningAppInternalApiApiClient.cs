/*
 * Reads the SignalR connection details and the active feature flags from the internal API. Each
 * overload without a token passes CancellationToken.None. Every call is a GET whose JSON body is
 * read into the result type, so the access token and the URL arrive as JSON strings.
 */
using alroZa.RestClient.ClientGenerator;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppInternalApi;

/// <summary>
/// The internal API, relative to the base URI of the configured rest service. The backend stand-in
/// (stubs/ProvisioningBackend) serves the same routes.
/// </summary>
public class ProvisioningAppInternalApiApiClient : GeneratedApiClientBase, IProvisioningAppInternalApiApiClient
{
    public ProvisioningAppInternalApiApiClient(RestClientApiConfiguration configuration) : base(configuration)
    {
    }

    public Task<string> SignalR_GetClientAccessTokenAsync(string userId) =>
        SignalR_GetClientAccessTokenAsync(userId, CancellationToken.None);

    /// <summary>
    /// The user id is escaped into the query, so an id such as a&amp;b cannot add a parameter; it
    /// is sent as a%26b.
    /// </summary>
    public Task<string> SignalR_GetClientAccessTokenAsync(string userId, CancellationToken cancellationToken) =>
        GetAsync<string>($"api/signalr/token?userId={Escape(userId)}", cancellationToken);

    public Task<string> SignalR_GetClientUrlAsync() => SignalR_GetClientUrlAsync(CancellationToken.None);

    public Task<string> SignalR_GetClientUrlAsync(CancellationToken cancellationToken) =>
        GetAsync<string>("api/signalr/url", cancellationToken);

    public Task<ICollection<string>> FeatureFlag_GetActiveFeatureFlagsAsync() =>
        FeatureFlag_GetActiveFeatureFlagsAsync(CancellationToken.None);

    public Task<ICollection<string>> FeatureFlag_GetActiveFeatureFlagsAsync(CancellationToken cancellationToken) =>
        GetAsync<ICollection<string>>("api/featureflags", cancellationToken);
}
