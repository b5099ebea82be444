using Azure.Core;

namespace alroZa.Identity;

/// <summary>
/// Creates the Azure credential that token providers ask for access tokens.
/// </summary>
public interface ICredentialFactory
{
    TokenCredential CreateAzureCredentials();
}
