/*
 * View states for configuring Ethernet: credential entry, validation, invalid credentials,
 * success.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConfigureEthernet;

public enum ConfigureEthernetViewState
{
    Default,
    EnterCredentials,
    ValidateCredentials,
    InvalidCredentials,
    ConnectionSuccessful
}
