/*
 * Lists the screens of the proxy question step, with Default as the zero value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyQuestion;

public enum ProxyQuestionViewState
{
    Default,
    ProxyQuestion,
    DeletingProxy,
    ConfigurationFinished
}
