/*
 * Contract for the dependency bundle passed to each authentication strategy's header and
 * configuration methods. Being internal, it keeps the token providers and credential factories out
 * of the public API.
 */
using alroZa.Identity;
using alroZa.RestClient.AzureActiveDirectory;
using alroZa.RestClient.B2C;
using alroZa.RestClient.TokenProvider;


namespace alroZa.RestClient.Authentication
{
	internal interface IHttpAuthenticationServices
	{
		IAzureActiveDirectoryTokenProviderFactory AzureActiveDirectoryTokenProviderFactory { get; }
		IAzureActiveDirectoryAccessTokenProvider AzureActiveDirectoryAccessTokenProvider { get; }
		IAzureB2CAccessTokenProvider AzureB2CAccessTokenProvider { get; }
		ICredentialFactory CredentialFactory { get; }
		IEntraClientSecretCredentialFactory EntraClientSecretCredentialFactory { get; }
	}
}
