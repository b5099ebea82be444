/*
 * Numeric error codes for the provisioning app, grouped in bands of hundreds by area, with
 * explicit values so each code keeps its number when members are added or reordered.
 */
namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Errors
{
    public enum ErrorCodes
    {
        /// <summary>
        /// Zero is the enum's default value, so an unset ErrorCodes field reads as None.
        /// </summary>
        None = 0,

        ApplicationAlreadyRunning = 1,
        ApplicationDeprecated = 2,
        ApplicationUpdateAvailable = 3,

        ProvisioningCodeNotFound = 100,
        ProvisioningCodeExpired = 101,
        ProvisioningCodeInvalid = 102,
        OrganizationReachedDeviceLimit = 103,

        UnsupportedFirmwareVersion = 200,
        DeviceDisconnected = 201,

        MeetingRoomNameExists = 300,
        MeetingRoomNameTooLong = 301,

        FirmwareUpdateFailed = 400,
        FirmwareUpdateFailedDownloadError = 401,
        FirmwareUpdateFailedUnknownFWUError = 402,

        /// <summary>
        /// Unexpected errors when enrolling with cloud backend
        /// </summary>
        UnknownEnrollmentError = 599,

        UnknownNetworkError = 800,

        UnknownError = 999
    }
}
