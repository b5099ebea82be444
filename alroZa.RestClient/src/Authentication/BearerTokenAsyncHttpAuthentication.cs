/*
 * Wraps a caller-supplied async delegate that returns a bearer token. The delegate is invoked anew
 * on every header setup and every configuration check, so any caching is up to the delegate.
 */
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public class BearerTokenAsyncHttpAuthentication : HttpAuthentication
	{
		private readonly AccessTokenProvider _accessTokenProvider;

		public BearerTokenAsyncHttpAuthentication(AccessTokenProvider accessTokenProvider)
		{
			_accessTokenProvider = accessTokenProvider;
		}

		public delegate Task<string> AccessTokenProvider();

		internal override async Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			try
			{
				// Any exception from the delegate counts as not configured, and so does a null or
				// whitespace token.
				return !string.IsNullOrWhiteSpace(await _accessTokenProvider());
			}
			catch
			{
				return false;
			}
		}

		internal override async Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			headers.Authorization = new AuthenticationHeaderValue("Bearer", await _accessTokenProvider());
		}
	}
}
