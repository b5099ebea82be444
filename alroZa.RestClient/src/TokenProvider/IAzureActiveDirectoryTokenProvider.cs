/*
 * Gets an access token for a resource; the tenant id is optional.
 */
using System.Threading.Tasks;

namespace alroZa.RestClient.TokenProvider
{
	internal interface IAzureActiveDirectoryTokenProvider
	{
		Task<string> GetAccessTokenAsync(string resource, string tenantId = null);
	}
}
