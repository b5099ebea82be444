/*
 * Checks whether a device needs new firmware; Initialize takes an optional IProcessService, null
 * by default.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

public interface IFirmwareUpdateService
{
    Task Initialize( IProcessService processService = null );
    Task<bool> IsFirmwareUpdateRequired();
}
