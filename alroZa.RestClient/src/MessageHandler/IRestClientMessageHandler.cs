/*
 * Covers the steps of a request's life. PrepareRequest takes the authentication and optional
 * custom headers, SendRequest transmits, and ProcessResponse handles the reply with optional
 * verification. A further method joins URIs while handling the slashes.
 */
using alroZa.RestClient.Authentication;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace alroZa.RestClient.MessageHandler
{
	internal interface IRestClientMessageHandler
	{
		Task PrepareRequest(HttpRequestMessage request, HttpAuthentication authentication, Dictionary<string, string> customHeaders = null);
		Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken);
		Task ProcessResponse(HttpResponseMessage response, bool verifyResponse);
		Uri BuildUriWithHandlingOfLeadingAndEndingSlashes(Uri baseUri, string relativeUri);
	}
}
