/*
 * Supplies a string id for this client instance.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

public interface IClientInstanceIdService
{
    string GetInstanceId();
}
