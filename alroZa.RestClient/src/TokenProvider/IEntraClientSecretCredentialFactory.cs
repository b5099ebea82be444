/*
 * Creates an Azure.Core TokenCredential from a tenant, client id and secret.
 */
using Azure.Core;

namespace alroZa.RestClient.TokenProvider;

internal interface IEntraClientSecretCredentialFactory
{
    TokenCredential GetTokenCredential(string tenantId, string clientApplicationId, string clientApplicationSecret);
}
