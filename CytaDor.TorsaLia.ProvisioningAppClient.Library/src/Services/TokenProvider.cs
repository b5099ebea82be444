/*
 * Holds one settable token string, shared app-wide as a global singleton.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

#nullable disable
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

[RegisterAsGlobalSingleton]
public class TokenProvider : ITokenProvider
{
    public string Token { get; set; }
}
