/*
 * Values are explicit past EnrollingDevice (1): DeviceEnrolledSuccessfully is 3, and
 * EnrollmentFailed is 999.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.EnrollDevice;

public enum EnrollDeviceViewState
{
    Default,
    EnrollingDevice,
    DeviceEnrolledSuccessfully = 3,
    EnrollmentFailed = 999
}
