/*
 * Public entry point for sending requests. The target can be named in three ways: a registered
 * service name, an ad hoc endpoint, or an absolute URI. Results come back as nothing, a
 * deserialized T, a string, or a stream response.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace alroZa.RestClient
{
	public interface IRestClient
	{
		Task SendAsync(string restServiceName, string relativeUri, HttpMethod method, object content = null);
		Task<T> SendAsync<T>(string restServiceName, string relativeUri, HttpMethod method, object content = null);
		Task<string> SendStringAsync(string restServiceName, string relativeUri, HttpMethod method, object content = null);

		/// <summary>
		/// Only the ad hoc endpoint overloads expose convertEnumsToStrings, and it defaults to
		/// true.
		/// </summary>
		Task SendAsync(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method, object content = null, bool convertEnumsToStrings = true);
		Task<T> SendAsync<T>(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method, object content = null, bool convertEnumsToStrings = true);
		Task<IRestClientStreamResponse> InvokeMethodAndReturnStreamAsync(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method, object content = null, bool convertEnumsToStrings = true);
		Task<string> SendStringAsync(IAdHocRestEndpoint endpoint, string relativeUri, HttpMethod method, object content = null, bool convertEnumsToStrings = true);

		Task<T> SendAsync<T>(Uri absoluteUri, HttpMethod method, object content = null);
		Task SendAsync(Uri absoluteUri, HttpMethod method, object content = null);
	}
}
