/*
 * Gets firmware information for a product, given its numeric id.
 */
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

public interface IGlobalModelService
{
    Task<FirmwareResponse> GetFirmwareInformation(int productId);
}
