/*
 * Creates a new token provider around the given credential factory on every call and holds no
 * state.
 */
using alroZa.Identity;

namespace alroZa.RestClient.TokenProvider;

internal class AzureActiveDirectoryTokenProviderFactory : IAzureActiveDirectoryTokenProviderFactory
{
    public IAzureActiveDirectoryTokenProvider GetTokenProvider(ICredentialFactory credentialFactory)
    {
        return new AzureActiveDirectoryTokenProvider(credentialFactory);
    }
}
