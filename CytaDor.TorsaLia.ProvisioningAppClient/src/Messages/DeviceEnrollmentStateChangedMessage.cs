using CommunityToolkit.Mvvm.Messaging.Messages;

using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

/// <summary>
/// Only an error state carries an error message.
/// </summary>
public class DeviceEnrollmentStateChangedMessage(DeviceEnrollmentState state, string? errorMessage)
    : ValueChangedMessage<(DeviceEnrollmentState State, string? ErrorMessage)>((state, errorMessage));
