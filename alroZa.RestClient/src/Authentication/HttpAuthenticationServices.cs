/*
 * Holds the five token and credential dependencies that every HttpAuthentication strategy receives
 * through IHttpAuthenticationServices. The constructor only stores them, with no null checks, and
 * the get-only properties keep them fixed afterwards. Each strategy reads the one it needs: the
 * Azure Active Directory strategy uses the access-token provider, B2C uses its own provider,
 * managed identity uses the provider factory plus the credential factory, and the Entra
 * client-secret strategy uses the secret credential factory.
 */
using alroZa.Identity;
using alroZa.RestClient.AzureActiveDirectory;
using alroZa.RestClient.B2C;
using alroZa.RestClient.TokenProvider;


namespace alroZa.RestClient.Authentication
{
	internal class HttpAuthenticationServices : IHttpAuthenticationServices
	{
		public HttpAuthenticationServices(IAzureActiveDirectoryAccessTokenProvider azureActiveDirectoryAccessTokenProvider, IAzureActiveDirectoryTokenProviderFactory azureActiveDirectoryTokenProviderFactory, IAzureB2CAccessTokenProvider azureB2CAccessTokenProvider, ICredentialFactory credentialFactory, IEntraClientSecretCredentialFactory entraClientSecretCredentialFactory)
		{
			AzureActiveDirectoryAccessTokenProvider = azureActiveDirectoryAccessTokenProvider;
			AzureActiveDirectoryTokenProviderFactory = azureActiveDirectoryTokenProviderFactory;
			AzureB2CAccessTokenProvider = azureB2CAccessTokenProvider;
			CredentialFactory = credentialFactory;
			EntraClientSecretCredentialFactory = entraClientSecretCredentialFactory;
		}

		public IAzureActiveDirectoryTokenProviderFactory AzureActiveDirectoryTokenProviderFactory { get; }
		public IAzureActiveDirectoryAccessTokenProvider AzureActiveDirectoryAccessTokenProvider { get; }
		public IAzureB2CAccessTokenProvider AzureB2CAccessTokenProvider { get; }
		public ICredentialFactory CredentialFactory { get; }
		public IEntraClientSecretCredentialFactory EntraClientSecretCredentialFactory { get; }
	}
}
