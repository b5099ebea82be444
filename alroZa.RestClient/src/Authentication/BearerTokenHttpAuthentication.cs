/*
 * Puts a fixed, settable bearer token into the Authorization header. The configuration check
 * returns true even while AuthorizationBearerToken is null or empty, so it cannot reveal a missing
 * token.
 */
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public class BearerTokenHttpAuthentication : HttpAuthentication
	{
		public string AuthorizationBearerToken { get; set; }

		internal override Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			return Task.FromResult(true);
		}

		internal override Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			headers.Authorization = new AuthenticationHeaderValue("Bearer", this.AuthorizationBearerToken);
			return Task.CompletedTask;
		}
	}
}
