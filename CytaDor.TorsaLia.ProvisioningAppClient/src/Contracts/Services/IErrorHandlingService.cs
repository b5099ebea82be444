/*
 * Declares error display in a frame passed to Initialize. An error can offer up to two commands,
 * each with an optional label, and a default command and its label are exposed alongside.
 */
using System.Windows.Controls;

using CommunityToolkit.Mvvm.Input;

using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Shows errors in the shell's error frame.
/// </summary>
public interface IErrorHandlingService
{
    IRelayCommand<ErrorDetails>? DefaultCommand { get; }

    string DefaultCommandLabel { get; }

    void Initialize(Frame shellFrame);

    void HideError();

    bool ShowError(ErrorDetails errorDetails, IRelayCommand<ErrorDetails>? command = null, string? commandLabel = null,
        IRelayCommand<ErrorDetails>? secondaryCommand = null, string? secondaryCommandLabel = null);
}
