/*
 * Sends all outgoing HTTP requests through one static HttpClient whose handler replaces pooled
 * connections after a minute of lifetime or idleness. OverrideHttpClient swaps that static client,
 * which changes it for every instance and every later request.
 */
using System.Net.Http;

namespace alroZa.RestClient;

internal class HttpClientWrapper : IHttpClientWrapper, IOverrideHttpClient
{
    private static HttpClient _httpClient;
    
    static HttpClientWrapper()
    {
        _httpClient = new HttpClient(new SocketsHttpHandler
        {
            // Enable recycling of TCP connections after 1 minute (default is infinite)
            PooledConnectionLifetime = TimeSpan.FromMinutes(1),
            // Close idle connections after 1 min
            PooledConnectionIdleTimeout = TimeSpan.FromMinutes(1),
        });
    }

    public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage,
        CancellationToken cancellationToken)
    {
        return await _httpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
    }

    public void OverrideHttpClient(System.Net.Http.HttpClient httpClient)
    {
        _httpClient = httpClient;
    }
}
