using System;
using alroZa.Core.Settings;
using System.Linq;
using alroZa.Core.IoC;

namespace alroZa.RestClient.Settings;

internal class RestClientSettings : IRestClientSettings
{
    private readonly ISettings _settings;

    public RestClientSettings(ISettings settings)
    {
        _settings = settings;
    }
    
    /// <summary>
    /// Tries prefixes from longest to shortest. Example: "A.B.C" checks A.B.C, then A.B, then A,
    /// stopping at the first configured value.
    /// </summary>
    public string GetOverrideRelativeTestConnectionUrlOrDefault(string serviceName)
    {
        // The service name will often be something like CustomerService.CustomerServiceV3
        // but we want to be able to configure overrides on a higher level like CustomerService
        // so this method loops through the names by the dot and tries to find a config override
        // and ultimately resolves to the default if no overrides are found.
        string? overrideRelativeUrlOrNull;
        // An empty name splits into one empty part, so the key
        // "alroZa.RestClient.TestConnection." is looked up once.
        var nameParts = serviceName.Split('.');

        var numberOfNamePartsToGiveAChance = nameParts.Length;
        do{
            var serviceNameWithPartsToGiveAChance = string.Join('.', nameParts.Take(numberOfNamePartsToGiveAChance));
            overrideRelativeUrlOrNull = GetOptionalTestConnectionUrl(serviceNameWithPartsToGiveAChance);
            numberOfNamePartsToGiveAChance--;
        } while(numberOfNamePartsToGiveAChance != 0 && overrideRelativeUrlOrNull == null);
        
        // Fallback used when no prefix has a configured override.
        var defaultRelativeRestUrl = Constants.DefaultRelativeTestConnectionUrl;
        return overrideRelativeUrlOrNull ?? defaultRelativeRestUrl;
    }

    private string? GetOptionalTestConnectionUrl(string serviceName)
    {
        return _settings.GetOptionalSetting($"alroZa.RestClient.TestConnection.{serviceName}");
    }
}
