using Azure.Core;
using Azure.Identity;

namespace alroZa.Identity;

/// <summary>
/// Managed identity where the host has one, else the developer's signed-in account.
/// </summary>
internal class CredentialFactory : ICredentialFactory
{
    public TokenCredential CreateAzureCredentials()
    {
        return new DefaultAzureCredential();
    }
}
