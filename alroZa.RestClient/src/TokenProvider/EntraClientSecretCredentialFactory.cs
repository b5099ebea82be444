/*
 * Returns one ClientSecretCredential per tenant, client id and secret, cached in a concurrent
 * dictionary keyed by a value built from those three arguments. Two callers missing at the same
 * time may each build a credential. TryAdd keeps the first one, while the other caller still
 * returns its own uncached instance.
 */
using alroZa.Core.IoC;
using alroZa.RestClient.AzureActiveDirectory;
using System.Collections.Concurrent;
using Azure.Core;
using Azure.Identity;

namespace alroZa.RestClient.TokenProvider;

[RegisterAsGlobalSingleton]
internal class EntraClientSecretCredentialFactory : IEntraClientSecretCredentialFactory
{
    private readonly ConcurrentDictionary<EntraClientInfo, ClientSecretCredential> _clientInfo2ClientSecretCredential;

    public EntraClientSecretCredentialFactory()
    {
        _clientInfo2ClientSecretCredential = new ConcurrentDictionary<EntraClientInfo, ClientSecretCredential>();
    }
    
    public TokenCredential GetTokenCredential(string tenantId, string clientApplicationId,
        string clientApplicationSecret)
    {
        var entraClientInfo = new EntraClientInfo(tenantId, clientApplicationId, clientApplicationSecret);
        if (_clientInfo2ClientSecretCredential.TryGetValue(entraClientInfo, out var clientSecretCredential))
        {
            return clientSecretCredential;
        }

        var credential = new ClientSecretCredential(tenantId, clientApplicationId, clientApplicationSecret);
        _clientInfo2ClientSecretCredential.TryAdd(entraClientInfo, credential);
        return credential;
    }
}
