/*
 * Contract for the tenant and per-type resource that managed identity needs.
 */
namespace CytaDor.TorsaLia.RestClient;

internal interface IFenlarioServiceAuthenticationSettings
{
    string ManagedIdentityTenant { get; }

    string ManagedIdentityResource(AuthenticationType authenticationType);
}
