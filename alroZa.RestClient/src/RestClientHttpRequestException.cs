/*
 * Wraps a failed HTTP call in an HttpRequestException. The message names the method, URI, numeric
 * status and status name. The constructor sets the request URI, method, status code, body text and
 * response headers once, as read-only properties.
 */
using Newtonsoft.Json;

namespace alroZa.RestClient;

using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
/// <summary>
/// Carries the request and response details of a failed call so callers can inspect status, body
/// and headers.
/// </summary>
public class RestClientHttpRequestException : HttpRequestException
{   
    /// <summary>
    /// For a NotFound response, the interpolation yields "... returned 404 NotFound". Passing
    /// responseCode to the base also fills its StatusCode.
    /// </summary>
    public RestClientHttpRequestException(Uri? requestUri, HttpMethod? requestMethod, HttpStatusCode responseCode,
        string? responseStringContent, HttpResponseHeaders responseHeaders)
        : base($"{requestMethod} {requestUri} returned {(int)responseCode} {responseCode}", null, responseCode)
    {
        // The null-forgiving operators store null arguments unchanged, so these non-nullable
        // properties can still hold null.
        RequestUri = requestUri!;
        RequestMethod = requestMethod!;
        ResponseCode = responseCode;
        ResponseStringContent = responseStringContent;
        ResponseHeaders = responseHeaders;
    }

    public Uri RequestUri { get; }
    
    public HttpMethod RequestMethod { get; }
    
    public HttpStatusCode ResponseCode { get; }
    
    public string? ResponseStringContent { get; }
    
    public HttpResponseHeaders ResponseHeaders { get; }
}
