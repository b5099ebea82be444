/*
 * Fetches firmware for a device product id and describes the file in a FirmwareFileInfo.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

public interface IFirmwareDownloader
{
    Task<FirmwareFileInfo> DownloadFirmware( int deviceProductId );
}
