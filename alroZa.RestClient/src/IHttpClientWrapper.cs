using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace alroZa.RestClient
{
	/// <summary>
	/// This interface is for testing purposes so that the HttpClient.SendAsync method can be mocked up.
	/// </summary>
	internal interface IHttpClientWrapper
	{
		Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage, CancellationToken cancellationToken);
	}
}
