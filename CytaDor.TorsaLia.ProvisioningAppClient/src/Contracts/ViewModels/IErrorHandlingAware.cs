using alroZa.Core.IoC;

using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;

/// <summary>
/// Handles the error whose overlay command was chosen.
/// </summary>
[RegisterMultipleImplementationsInIoc]
public interface IErrorHandlingAware
{
    void HandleError(ErrorDetails errorDetails);
}
