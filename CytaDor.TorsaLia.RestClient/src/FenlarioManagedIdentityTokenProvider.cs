/*
 * Carries a tenant and resource, fixed at construction, as the token provider settings handed to
 * the managed identity authentication base.
 */
using alroZa.Core.IoC;
using alroZa.RestClient.Settings;

namespace CytaDor.TorsaLia.RestClient;

[DoNotRegisterInIoc]
internal class FenlarioManagedIdentityTokenProvider : ITokenProviderSettings
{
    public FenlarioManagedIdentityTokenProvider(string tenant, string resource)
    {
        Tenant = tenant;
        Resource = resource;
    }

    public string Tenant { get; }

    public string Resource { get; }
}
