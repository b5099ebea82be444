using alroZa.RestClient.ClientGenerator;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Json;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;

/// <summary>
/// Sends the requests of a generated REST client through the message sender of its configuration,
/// to the rest service the configuration names. Request URIs are relative to that service's base;
/// a status other than 2xx throws in the sender.
/// </summary>
public abstract class GeneratedApiClientBase
{
    private readonly RestClientApiConfiguration _configuration;

    protected GeneratedApiClientBase(RestClientApiConfiguration configuration)
    {
        _configuration = configuration;
    }

    protected Task<HttpResponseMessage> SendAsync(HttpMethod method, string relativeUri, HttpContent? content,
        CancellationToken cancellationToken)
    {
        var request = new HttpRequestMessage(method, new Uri(relativeUri, UriKind.Relative)) { Content = content };
        return _configuration.MessageSender.SendAsync(_configuration.RestServiceName, request, cancellationToken);
    }

    protected async Task<T> GetAsync<T>(string relativeUri, CancellationToken cancellationToken)
    {
        using var response = await SendAsync(HttpMethod.Get, relativeUri, null, cancellationToken);
        return await JsonBody.ReadAsync<T>(response.Content, cancellationToken);
    }

    protected async Task PostAsync(string relativeUri, object body, CancellationToken cancellationToken)
    {
        using var response = await SendAsync(HttpMethod.Post, relativeUri, JsonBody.Create(body), cancellationToken);
    }

    protected static string Escape(string value) => Uri.EscapeDataString(value);
}
