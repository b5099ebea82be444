/*
 * Holds one token string that callers read and replace.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

public interface ITokenProvider
{
    string Token { get; set; }
}
