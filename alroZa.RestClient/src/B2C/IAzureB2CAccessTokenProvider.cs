/*
 * Contract for obtaining a B2C access token from user credentials and a policy.
 */
using System;
using System.Threading.Tasks;

namespace alroZa.RestClient.B2C
{
	internal interface IAzureB2CAccessTokenProvider
	{
		Task<string> GetAccessTokenAsync(string tenant, string clientId, Uri applicationIdUri, string policy, string username, string password);
	}
}
