/*
 * Reports firmware update progress, wrapping the percentage in a record read as Value.Percentage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class DeviceFirmwareUpdateStateChangedMessage(int percentage)
    : ValueChangedMessage<DeviceFirmwareUpdateState>(new DeviceFirmwareUpdateState(percentage));

public record DeviceFirmwareUpdateState(int Percentage);
