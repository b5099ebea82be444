/*
 * Builds managed identity authentication whose token settings are the configured tenant and the
 * resource chosen by authentication type, and logs both at debug level.
 */
using alroZa.Core.Logging;
using alroZa.RestClient.Authentication;

namespace CytaDor.TorsaLia.RestClient;

internal class FenlarioManagedIdentityHttpAuthentication : ManagedIdentityHttpAuthentication
{
    public FenlarioManagedIdentityHttpAuthentication(IFenlarioServiceAuthenticationSettings settings, ILog log, AuthenticationType authenticationType)
        : base(new FenlarioManagedIdentityTokenProvider(settings.ManagedIdentityTenant, settings.ManagedIdentityResource(authenticationType)))
    {
        // The resource is looked up a second time here for logging, separately from the lookup
        // passed to the base constructor.
        log.ForContext("ResourceId", settings.ManagedIdentityResource(authenticationType))
            .ForContext("TenantId", settings.ManagedIdentityTenant)
            .Debug("SP is Managed Identity");
    }
}
