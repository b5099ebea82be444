/*
 * Carries a pasted provisioning code string as the message value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class ProvisioningCodePastedMessage(string code) : ValueChangedMessage<string>(code);
