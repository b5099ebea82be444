/*
 * Strategy for endpoints that need no credentials: it leaves the headers untouched and always
 * reports itself as correctly configured.
 */
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public class NoHttpAuthentication : HttpAuthentication
	{
		internal override Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			return Task.FromResult(true);
		}

		internal override Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			return Task.CompletedTask;
		}
	}
}
