/*
 * Returns the content of a FirmwareResponse as a Stream, produced asynchronously.
 */
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

public interface IFirmwareStorageService
{
    Task<Stream> GetFirmwareContent(FirmwareResponse firmware);
}
