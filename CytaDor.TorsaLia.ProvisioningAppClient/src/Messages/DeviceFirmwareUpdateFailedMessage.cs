/*
 * Carries the exit code of a failed firmware update as the message value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode exitCode) : ValueChangedMessage<SupportedFwuExitCode>(exitCode);
