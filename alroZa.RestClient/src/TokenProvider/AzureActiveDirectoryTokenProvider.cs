/*
 * Gets an access token for a resource from the credential produced by the injected factory. It
 * asks for the "{resource}/.default" scope and, when given, a specific tenant.
 * CreateAzureCredentials is called on every request, and this class stores no token.
 */
using System.Threading.Tasks;
using Azure.Core;
using Azure.Identity;
using alroZa.Core.IoC;
using alroZa.Identity;

namespace alroZa.RestClient.TokenProvider;

[DoNotRegisterInIoc]
internal class AzureActiveDirectoryTokenProvider : IAzureActiveDirectoryTokenProvider
{
    private readonly ICredentialFactory _credentialFactory;

    public AzureActiveDirectoryTokenProvider(ICredentialFactory credentialFactory)
    {
        _credentialFactory = credentialFactory;
    }

    public async Task<string?> GetAccessTokenAsync(string resource, string? tenantId = null)
    {
        var accessToken = await _credentialFactory.CreateAzureCredentials().GetTokenAsync(new TokenRequestContext(new []{ $"{resource}/.default" }, null, null, tenantId),
            CancellationToken.None).ConfigureAwait(false);

        return accessToken.Token;
    }
}
