/*
 * Base for the authentication strategies; its internal abstract members can only be overridden
 * inside this assembly.
 */
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public abstract class HttpAuthentication
	{
		internal abstract Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services);
		internal abstract Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services);
	}
}
