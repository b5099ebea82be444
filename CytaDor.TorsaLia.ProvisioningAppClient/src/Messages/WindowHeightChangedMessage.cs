/*
 * Carries the new window height, which the shell window applies.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class WindowHeightChangedMessage(double height) : ValueChangedMessage<double>(height);
