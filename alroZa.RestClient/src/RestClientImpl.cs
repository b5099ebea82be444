/*
 * Implements the REST client entry points, which all lead into a chain of private SendPrivateAsync
 * overloads. Named-service calls look the service up, and ad hoc calls use the supplied endpoint;
 * both pass on its base URI, authentication and custom headers. Absolute-URI calls use no
 * authentication. The chain builds the absolute URI, serializes any content as JSON, lets the
 * message handler add headers, sends the request and verifies the response. Callers then return
 * it, deserialize it into T, read it as a string or wrap its stream.
 */
using System.Net.Http;
using alroZa.RestClient.Authentication;
using alroZa.RestClient.ClientGenerator;
using alroZa.RestClient.Health;
using alroZa.RestClient.MessageHandler;
using alroZa.RestClient.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace alroZa.RestClient;

internal class RestClientImpl : IRestClient, IHealthRestClient, IRestClientHttpRequestMessageSender, IGeneratedRestClientMessageSender
{
    private readonly IRestClientSettings _restClientSettings;
    private readonly IRestServiceProvider _restServiceProvider;
    private readonly IRestClientMessageHandler _messageHandler;

    public RestClientImpl(IRestClientMessageHandler messageHandler, IRestServiceProvider restServiceProvider,
        IRestClientSettings restClientSettings)
    {
        _messageHandler = messageHandler;
        _restServiceProvider = restServiceProvider;
        _restClientSettings = restClientSettings;
    }

    #region IRestClient

    /// <summary>
    /// Named-service calls rely on the default convertEnumsToStrings of true, so enums in their
    /// content are always sent as strings.
    /// </summary>
    public async Task SendAsync(string restServiceName, string relativeUri, HttpMethod method, object? content = null)
    {
        var restService = _restServiceProvider.GetRestServiceByName(restServiceName);
        await SendPrivateAsync(restService, relativeUri, method, content).ConfigureAwait(false);
    }

    public async Task<T> SendAsync<T>(string restServiceName, string relativeUri, HttpMethod method,
        object? content = null)
    {
        var restService = _restServiceProvider.GetRestServiceByName(restServiceName);
        var result = await SendPrivateAsync(restService, relativeUri, method, content).ConfigureAwait(false);
        // A non-success status has already thrown in ProcessResponse, so only successful bodies
        // reach deserialization.
        return await GetContentAsync<T>(result);
    }

    public async Task<string?> SendStringAsync(string restServiceName, string relativeUri, HttpMethod method,
        object? content = null)
    {
        var restService = _restServiceProvider.GetRestServiceByName(restServiceName);
        var result = await SendPrivateAsync(restService, relativeUri, method, content).ConfigureAwait(false);
        return await GetStringContentAsync(result).ConfigureAwait(false);
    }

    #endregion // IRestClient

    #region IAdHocRestClient

    /// <summary>
    /// Passing convertEnumsToStrings as false sends enums in Json.NET's default numeric form.
    /// </summary>
    public async Task SendAsync(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method,
        object? content = null, bool convertEnumsToStrings = true)
    {
        await SendPrivateAsync(endpoint, relativeUri, method, content, convertEnumsToStrings: convertEnumsToStrings)
            .ConfigureAwait(false);
    }

    public async Task<T> SendAsync<T>(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method,
        object? content = null, bool convertEnumsToStrings = true)
    {
        var result = await SendPrivateAsync(endpoint, relativeUri, method, content,
            convertEnumsToStrings: convertEnumsToStrings).ConfigureAwait(false);
        return await GetContentAsync<T>(result);
    }

    public async Task<IRestClientStreamResponse> InvokeMethodAndReturnStreamAsync(IAdHocRestEndpoint endpoint,
        string relativeUri, HttpMethod method,
        object? content = null, bool convertEnumsToStrings = true)
    {
        var result = await SendPrivateAsync(endpoint, relativeUri, method, content,
            convertEnumsToStrings: convertEnumsToStrings).ConfigureAwait(false);

        // The content type and the file name come from the content headers and are null when the
        // server omits them.
        var contentType = result.Content.Headers.ContentType?.MediaType;
        var fileName = result.Content.Headers.ContentDisposition?.FileName;
        if (!string.IsNullOrEmpty(fileName))
        {
            // The filename may be enclosed in double quotes. Remove these quotes
            fileName = fileName.Trim('"');
        }

        // The body stream goes to the caller, and disposing the returned object disposes that
        // stream. The response message itself is not kept here.
        return new RestClientStreamResponse(await result.Content.ReadAsStreamAsync().ConfigureAwait(false), 
            contentType, fileName);
    }

    public async Task<string?> SendStringAsync(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method,
        object? content = null, bool convertEnumsToStrings = true)
    {
        var result = await SendPrivateAsync(endpoint, relativeUri, method, content,
            convertEnumsToStrings: convertEnumsToStrings).ConfigureAwait(false);

        return await GetStringContentAsync(result).ConfigureAwait(false);
    }

    public async Task<T> SendAsync<T>(Uri absoluteUri, HttpMethod method, object? content = null)
    {
        // Absolute-URI calls skip the base-URI join and send no authentication or custom headers.
        // They verify the response and pass no JSON converter, so enums are serialized as numbers,
        // unlike the other overloads.
        var result =
            await SendPrivateAsync(absoluteUri, method, new NoHttpAuthentication(), content, true, null, null)
                .ConfigureAwait(false);
        return await GetContentAsync<T>(result);
    }

    public async Task SendAsync(Uri absoluteUri, HttpMethod method, object? content = null)
    {
        await SendPrivateAsync(absoluteUri, method, new NoHttpAuthentication(), content, true, null, null).ConfigureAwait(false);
    }

    #endregion // IAdHocRestClient

    #region IHealthRestClient

    public async Task<bool> TestConnection(IRestService restService)
    {
        // The test path comes from settings for the service name, with a default as fallback.
        // Verification is off, so a failing status returns false instead of throwing, but network
        // errors still throw to the caller.
        var testConnectionRelativeUrl = _restClientSettings.GetOverrideRelativeTestConnectionUrlOrDefault(restService.Name);
        var response = await SendPrivateAsync(restService, testConnectionRelativeUrl, HttpMethod.Get, null, verifyResponse: false).ConfigureAwait(false);

        return response.IsSuccessStatusCode;
    }

    #endregion

    #region IRestClientHttpRequestMessageSender

    public async Task<HttpResponseMessage> SendAsync(string restServiceName, HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var restService = _restServiceProvider.GetRestServiceByName(restServiceName);

        // Caller-built requests keep their own content and use the caller's cancellation token.
        // The other paths send with CancellationToken.None.
        return await SendPrivateAsync(restService.BaseUri, restService.Authentication, restService.CustomHeaders, request, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<HttpResponseMessage> SendAsync(IAdHocRestEndpoint endpoint, HttpRequestMessage request, CancellationToken cancellationToken)
    {
        return await SendPrivateAsync(endpoint.BaseUri, endpoint.Authentication, endpoint.CustomHeaders, request, cancellationToken)
            .ConfigureAwait(false);
    }

    #endregion

    private static async Task<string?> GetStringContentAsync(HttpResponseMessage response)
    {
        // Yields null when the response has no content object; otherwise it returns the whole body
        // as a string.
        var readTask = response.Content?.ReadAsStringAsync();
        if (readTask == null)
        {
            return null;
        }

        return await readTask.ConfigureAwait(false);
    }

    private async Task<T> GetContentAsync<T>(HttpResponseMessage response)
    {
        // Default serializer settings with no enum converter still read enums given either as
        // names or as numbers. A body of null deserializes to null for reference types, which then
        // throws InvalidOperationException.
        var result =
            JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false),
                new JsonSerializerSettings());
        return result ?? throw new InvalidOperationException();
    }
    
    private async Task<HttpResponseMessage> SendPrivateAsync(IRestService restService, string relativeUri, HttpMethod method, object? content, bool verifyResponse = true,
        bool convertEnumsToStrings = true)
    {
        // convertEnumsToStrings chooses between a new StringEnumConverter and no converter.
        // Verification is on unless the caller turns it off.
        return await SendPrivateAsync(restService.BaseUri, relativeUri, method, restService.Authentication, content, verifyResponse, 
                convertEnumsToStrings ? new StringEnumConverter() : null, restService.CustomHeaders)
            .ConfigureAwait(false);
    }

    private async Task<HttpResponseMessage> SendPrivateAsync(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method,
        object? content, bool verifyResponse = true, bool convertEnumsToStrings = true)
    {
        return await SendPrivateAsync(endpoint.BaseUri, relativeUri, method, endpoint.Authentication, content,
            verifyResponse,
            convertEnumsToStrings ? new StringEnumConverter() : null, endpoint.CustomHeaders).ConfigureAwait(false);
    }

    private async Task<HttpResponseMessage> SendPrivateAsync(Uri baseUri, string relativeUri, HttpMethod method,
        HttpAuthentication authentication, object? content, bool verifyResponse,
        JsonConverter? jsonConverter, Dictionary<string, string>? customHeaders)
    {
        // The message handler does the join, and it rejects a base URI that has a query when a
        // relative part is also given.
        var absoluteUri = _messageHandler.BuildUriWithHandlingOfLeadingAndEndingSlashes(baseUri, relativeUri);
        return await SendPrivateAsync(absoluteUri, method, authentication, content, verifyResponse, jsonConverter, customHeaders)
            .ConfigureAwait(false);
    }
    
    private async Task<HttpResponseMessage> SendPrivateAsync(Uri absoluteUri, HttpMethod method,
        HttpAuthentication authentication, object? content, bool verifyResponse,
        JsonConverter? jsonConverter, Dictionary<string, string>? customHeaders)
    {
        var request = new HttpRequestMessage(method, absoluteUri);

        if (content != null)
        {
            // GET with content is rejected before any header is set. HttpMethod equality compares
            // the method name, so any GET instance is caught.
            if (method == HttpMethod.Get)
            {
                throw new ArgumentException("Http GET does not support content", nameof(content));
            }

            var jsonSerializerSettings = new JsonSerializerSettings();

            if (jsonConverter != null)
            {
                jsonSerializerSettings.Converters.Insert(0, jsonConverter);
            }

            var stringContent = JsonConvert.SerializeObject(content, jsonSerializerSettings);
            request.Content = new StringContent(stringContent, System.Text.Encoding.UTF8, "application/json");
        }

        await _messageHandler.PrepareRequest(request, authentication, customHeaders).ConfigureAwait(false);
        // Sent without cancellation, so these calls run until the HTTP client itself gives up.
        var response = await _messageHandler.SendRequest(request, CancellationToken.None).ConfigureAwait(false);
        // Throws on a non-success status when verifyResponse is true. Otherwise the response is
        // returned undisposed, and the caller owns it.
        await _messageHandler.ProcessResponse(response, verifyResponse).ConfigureAwait(false);

        return response;
    }

    private async Task<HttpResponseMessage> SendPrivateAsync(Uri baseUri, HttpAuthentication authentication,
        Dictionary<string, string>? customHeaders, HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.RequestUri == null)
        {
            throw new InvalidOperationException($"{nameof(request.RequestUri)} is null");
        }
        
        // An absolute request URI must fall under the service base URI, so this service's
        // authentication headers are only sent there. A relative one is joined to the base
        // instead.
        if (request.RequestUri.IsAbsoluteUri)
        {
            if (!baseUri.IsBaseOf(request.RequestUri))
            {
                throw new ArgumentException($"Cannot send request message to endpoint not matching base uri from rest service");
            }
        }
        else
        {
            // Make sure the request targets the base defined in this rest service
            request.RequestUri =
                _messageHandler.BuildUriWithHandlingOfLeadingAndEndingSlashes(baseUri, request.RequestUri.ToString());    
        }

        await _messageHandler.PrepareRequest(request, authentication, customHeaders)
            .ConfigureAwait(false);

        var response = await _messageHandler.SendRequest(request, cancellationToken)
            .ConfigureAwait(false);

        // Always verifies, so a non-success status throws RestClientHttpRequestException instead
        // of returning.
        await _messageHandler.ProcessResponse(response, verifyResponse: true)
            .ConfigureAwait(false);

        return response;
    }
}
