/*
 * Explicit values run in steps of 100, so numeric order matches update progress, and failure is
 * 999.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.FirmwareUpdate;

public enum FirmwareUpdateViewState
{
    Default,
    PreparingUpdate = 100,
    UpdatingFirmware = 200,
    FirmwareUpdateSucceeded = 300,
    FirmwareUpdateFailed = 999
}
