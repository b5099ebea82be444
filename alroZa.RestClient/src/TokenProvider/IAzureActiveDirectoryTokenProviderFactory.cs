/*
 * Builds a token provider from a given credential factory.
 */
using alroZa.Identity;

namespace alroZa.RestClient.TokenProvider
{
	internal interface IAzureActiveDirectoryTokenProviderFactory
	{
		IAzureActiveDirectoryTokenProvider GetTokenProvider(ICredentialFactory credentialFactory);
	}
}
