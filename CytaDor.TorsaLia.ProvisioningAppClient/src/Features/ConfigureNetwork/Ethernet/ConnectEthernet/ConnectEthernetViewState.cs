/*
 * Lists the screens of the Ethernet connection flow, with Default as the zero value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConnectEthernet;

public enum ConnectEthernetViewState
{
    Default,
    ConnectEthernet,
    AuthenticationProtocol,
    ConnectingToNetwork,
    ConnectionSuccessful
}
