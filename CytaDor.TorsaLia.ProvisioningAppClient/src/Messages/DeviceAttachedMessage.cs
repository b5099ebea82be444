/*
 * Carries an attached device to messenger subscribers as the message's read-only Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class DeviceAttachedMessage(ClientDevice device) : ValueChangedMessage<ClientDevice>(device);
