/*
 * Reads the managed identity tenant and, for each authentication type, the application id used as
 * the token resource from the settings store; each access queries the store again, with nothing
 * cached.
 */
using System;
using alroZa.Core.Settings;

namespace CytaDor.TorsaLia.RestClient;

internal class FenlarioServiceAuthenticationSettings : IFenlarioServiceAuthenticationSettings
{
    private readonly ISettings _settings;

    public FenlarioServiceAuthenticationSettings(ISettings settings)
    {
        _settings = settings;
    }

    public string ManagedIdentityTenant => _settings.GetSetting("alroZa.TokenProvider.TenantId");

    public string ManagedIdentityResource(AuthenticationType authenticationType)
    {
        string resource;
        switch (authenticationType)
        {
            case AuthenticationType.TorsaLia:
                resource = _settings.GetSetting("alroZa.TokenProvider.ServiceAuth.AppId");
                break;
            case AuthenticationType.TorsaLiaGlobal:
                resource = _settings.GetSetting("alroZa.TokenProvider.GblServiceAuth.AppId");
                break;
            case AuthenticationType.TorsaLiaCustomer:
                resource = _settings.GetSetting("alroZa.TokenProvider.CustomerServiceAuth.AppId");
                break;
            default:
                // Reached only for values outside the three named members, such as an integer cast
                // to the enum; the message includes the offending value.
                throw new ArgumentOutOfRangeException(nameof(authenticationType), $"Not expected {nameof(authenticationType)} value: {authenticationType}");
        }

        return resource;
    }
}
