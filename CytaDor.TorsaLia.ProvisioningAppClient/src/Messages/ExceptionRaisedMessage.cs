using CommunityToolkit.Mvvm.Messaging.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

/// <summary>
/// A recipient that shows the error replies true, so the application keeps running.
/// </summary>
public class ExceptionRaisedMessage : RequestMessage<bool>;
