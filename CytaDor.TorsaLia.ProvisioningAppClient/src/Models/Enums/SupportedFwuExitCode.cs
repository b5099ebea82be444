namespace CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;

/// <summary>
/// Maps named exit codes to fixed numbers; casting a code not listed here gives an unnamed enum
/// value, not Unknown (999).
/// </summary>
public enum SupportedFwuExitCode
{
    Success = 0,
    AlreadyInProgress = 1,
    NoDeviceAttached = 8,
    ReturnToNormalModeTimeout = 19,
    DeviceOnNeverFirmware = 23,
    DeviceBusyCallOrStreaming = 40,
    FirmwareUpdateCancelledUsbStorage = 41,
    Unknown = 999
}
