/*
 * A plain message holding whether the network connection is up.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class NetworkConnectionStatusChangedMessage(bool isConnected)
{
    public bool IsConnected { get; } = isConnected;
}
