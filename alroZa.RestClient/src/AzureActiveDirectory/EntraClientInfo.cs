/*
 * Value record grouping a tenant, a client application id and a secret.
 */
namespace alroZa.RestClient.AzureActiveDirectory;

internal record EntraClientInfo(string tenantId, string clientApplicationId, string clientApplicationSecret);
