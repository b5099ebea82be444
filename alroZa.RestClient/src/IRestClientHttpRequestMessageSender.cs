/*
 * Sends a prepared HttpRequestMessage either by registered service name or by ad hoc endpoint. It
 * returns the raw response and accepts a cancellation token.
 */
using alroZa.RestClient.Authentication;

using System.Net.Http;
using System.Threading.Tasks;

namespace alroZa.RestClient
{
	internal interface IRestClientHttpRequestMessageSender
	{
		Task<HttpResponseMessage> SendAsync(string restServiceName, HttpRequestMessage request, System.Threading.CancellationToken cancellationToken);
		Task<HttpResponseMessage> SendAsync(IAdHocRestEndpoint endpoint, HttpRequestMessage request, System.Threading.CancellationToken cancellationToken);
	}
}
