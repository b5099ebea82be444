/*
 * Prepares, sends and checks requests for the REST client. PrepareRequest adds authentication
 * headers, then one prefixed header per scope-context property, then the caller's custom headers.
 * SendRequest hands the request to the HTTP client wrapper. ProcessResponse logs the status and,
 * when asked to verify, turns a non-success response into an exception carrying its body. The URI
 * helper joins a base URI and a relative path so that no path segment is lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using alroZa.Core.ScopeContext;
using alroZa.RestClient.Authentication;

namespace alroZa.RestClient.MessageHandler;

internal class RestClientMessageHandler : IRestClientMessageHandler
{
    /// <summary>
    /// Prefix for headers built from scope-context property names: a property named X becomes the
    /// header alroza_X.
    /// </summary>
    private const string HeaderPrefix = "alroza_";

    static RestClientMessageHandler()
    {
        // These settings are process-wide. DNS entries are refreshed every minute, and TLS 1.2 is
        // added to the enabled protocols rather than replacing them.
        ServicePointManager.DnsRefreshTimeout = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
    }

    private readonly IHttpClientWrapper _httpClientWrapper;
    private readonly IScopeContext _scopeContext;
    private readonly ILog _log;
    private readonly IHttpAuthenticationServices _authenticationServices;

    public RestClientMessageHandler(IHttpClientWrapper httpClientWrapper, IScopeContext scopeContext, ILog log,
        IHttpAuthenticationServices authenticationServices)
    {
        _httpClientWrapper = httpClientWrapper;
        _scopeContext = scopeContext;
        _log = log;
        _authenticationServices = authenticationServices;
    }

    public async Task PrepareRequest(HttpRequestMessage request, HttpAuthentication authentication,
        Dictionary<string, string>? customHeaders = null)
    {
        _log.Verbose("{httpMethod} to {uri}", request.Method.ToString(), request.RequestUri);

        if (request.RequestUri?.AbsoluteUri == null)
        {
            throw new InvalidOperationException($"{nameof(request.RequestUri.AbsoluteUri)} is null");
        }

        await authentication.SetupAuthenticationHeaders(request.Headers, _authenticationServices).ConfigureAwait(false);

        // Also add all the scope context properties as headers with the prefix
        foreach (var scopeContextProperty in _scopeContext.GetProperties())
        {
            request.Headers.Add($"{HeaderPrefix}{scopeContextProperty.PropertyName}", scopeContextProperty.PropertyValue);
        }

        // Add custom headers
        if (customHeaders != null)
        {
            foreach (var customHeader in customHeaders)
            {
                // Only for api-version, a value already present, for example from authentication
                // or a scope property, must match it case-insensitively. A matching value is
                // skipped instead of being added twice, and a different one throws. Single() also
                // throws if several values are already present.
                if (string.Equals(customHeader.Key, "api-version", StringComparison.OrdinalIgnoreCase) &&
                    request.Headers.TryGetValues(customHeader.Key, out var values))
                {
                    // Make sure not adding multiple different values for the api-version
                    var existingVersion = values.Single();
                    if (!string.Equals(existingVersion, customHeader.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new NotSupportedException($"Its not allowed to set the header {customHeader.Key} multiple times with different values. Found {existingVersion} and {customHeader.Value}");
                    }
                }
                else
                {
                    // Every other header is appended, so a name set earlier ends up with several
                    // values.
                    request.Headers.Add(customHeader.Key, customHeader.Value);
                }
            }
        }
    }

    public async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        return await _httpClientWrapper.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Example: a base path /api with the relative part "/items" yields /api/items. The base gains
    /// a trailing slash and the leading slash is trimmed, since Uri resolution would otherwise
    /// replace the last segment or start from the root.
    /// </summary>
    public Uri BuildUriWithHandlingOfLeadingAndEndingSlashes(Uri baseUri, string relativeUri)
    {
        if (!string.IsNullOrEmpty(relativeUri) && !string.IsNullOrEmpty(baseUri.Query))
        {
            throw new ArgumentException($"Query parameters are not allowed in baseUri if relativeUri is specified");
        }

        var result = baseUri;
        
        if (!baseUri.AbsolutePath.EndsWith("/", StringComparison.Ordinal))
        {
            // Rebuilding from scheme, host, port and path drops the query. The query is added back
            // below only when there is no relative part.
            result = new UriBuilder(baseUri.Scheme, baseUri.Host, baseUri.Port, $"{baseUri.AbsolutePath}/").Uri;
        }
        
        if (!string.IsNullOrEmpty(relativeUri))
        {
            result = new Uri(result, relativeUri.TrimStart('/'));
        }
        else if (!string.IsNullOrEmpty(baseUri.Query))
        {
            // A query string beginning with ? resolves against the slash-terminated base path,
            // which keeps the path and restores the query.
            result = new Uri(result, baseUri.Query);
        }

        return result;
    }

    public async Task ProcessResponse(HttpResponseMessage response, bool verifyResponse)
    {
        _log.Debug("StatusCode {statusCode} ({reasonPhrase}) returned when requesting {httpMethod} from {uri}",
            response.StatusCode, response.ReasonPhrase, response.RequestMessage?.Method.ToString(), response.RequestMessage?.RequestUri);

        if (!response.IsSuccessStatusCode)
        {
            if (verifyResponse)
            {
                string? content = null;
                // The body is read into the exception and the content is then disposed. With
                // verification off, a failed response is returned untouched for the caller to
                // inspect.
                if (response.Content != null!)
                {
                    content = await response.Content!.ReadAsStringAsync().ConfigureAwait(false);
                    response.Content!.Dispose();
                }

                throw new RestClientHttpRequestException(response.RequestMessage?.RequestUri, response.RequestMessage?.Method, 
                    response.StatusCode, content, response.Headers);
            }
        }
    }
}
