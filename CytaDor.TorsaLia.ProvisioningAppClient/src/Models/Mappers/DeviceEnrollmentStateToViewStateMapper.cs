using CytaDor.TorsaLia.ProvisioningAppClient.Features.EnrollDevice;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Models.Mappers;

/// <summary>
/// The enrollment states that change what the enroll page shows; every other state maps to null.
/// </summary>
public static class DeviceEnrollmentStateToViewStateMapper
{
    public static EnrollDeviceViewState? Map(DeviceEnrollmentState state)
        => state switch
        {
            DeviceEnrollmentState.StartingEnrollment => EnrollDeviceViewState.EnrollingDevice,
            DeviceEnrollmentState.DeviceProvisionedSuccessfully => EnrollDeviceViewState.DeviceEnrolledSuccessfully,
            DeviceEnrollmentState.AgentError => EnrollDeviceViewState.EnrollmentFailed,
            _ => null
        };
}
