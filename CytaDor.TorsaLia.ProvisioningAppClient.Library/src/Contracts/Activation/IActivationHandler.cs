/*
 * Contract for activation handlers, marked for multiple IoC registrations; CanHandle tells a
 * caller whether HandleAsync should run.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation;

using alroZa.Core.IoC;

[ RegisterMultipleImplementationsInIoc ]
public interface IActivationHandler
{
    bool CanHandle();

    Task HandleAsync();
}
