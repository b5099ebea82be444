/*
 * Contract for fetching an Azure Active Directory access token from a host, domain, target
 * application, client id and client secret.
 */
using System.Threading.Tasks;

namespace alroZa.RestClient.AzureActiveDirectory
{
	internal interface IAzureActiveDirectoryAccessTokenProvider
	{
		Task<string> GetAccessTokenForAzureActiveDirectoryAsync(string azureActiveDirectoryHost, string azureActiveDirectoryDomain, string targetApplicationId, string clientApplicationId, string clientApplicationSecret);
	}
}
