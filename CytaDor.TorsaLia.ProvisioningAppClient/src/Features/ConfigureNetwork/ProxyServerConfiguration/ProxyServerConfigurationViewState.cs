/*
 * Lists the screens for entering and updating a proxy server, with Default first.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyServerConfiguration;

public enum ProxyServerConfigurationViewState
{
    Default,
    EnterProxy,
    UpdatingProxy,
    ProxyUpdatedSuccessfully
}
