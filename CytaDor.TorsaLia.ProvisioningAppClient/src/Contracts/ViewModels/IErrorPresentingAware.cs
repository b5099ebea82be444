/*
 * Contract, registered in the IoC container with multiple implementations, for showing an
 * ErrorDetails with up to two labelled commands; all four optional parameters default to null.
 */
using alroZa.Core.IoC;

using CommunityToolkit.Mvvm.Input;

using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;

/// <summary>
/// Presents an error with up to two commands.
/// </summary>
[RegisterMultipleImplementationsInIoc]
public interface IErrorPresentingAware
{
    void ShowError(ErrorDetails errorDetails, IRelayCommand<ErrorDetails>? command = null, string? commandLabel = null,
        IRelayCommand<ErrorDetails>? secondaryCommand = null, string? secondaryCommandLabel = null);
}
