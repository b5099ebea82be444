using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.GenericError;

public partial class GenericErrorViewModel : ObservableObject, IErrorPresentingAware
{
    private readonly ILog _log;
    private readonly IUserInterfaceState _uiState;
    private readonly IErrorHandlingService _errorHandlerService;

    [ObservableProperty]
    private string? _actionText;

    [ObservableProperty]
    private string? _copyText;

    [ObservableProperty]
    private IRelayCommand<ErrorDetails>? _errorHandlingCommand;

    /// <summary>
    /// The label shown on the button, which triggers ErrorHandlingCommand
    /// </summary>
    [ObservableProperty]
    private string? _errorHandlingCommandLabel;

    [ObservableProperty]
    private ErrorDetails? _errorDetailsData;

    [ObservableProperty]
    private string? _headerText;

    [ObservableProperty]
    private int _secondaryButtonVisibility;

    [ObservableProperty]
    private IRelayCommand<ErrorDetails>? _secondaryErrorHandlingCommand;

    /// <summary>
    /// The label shown on the secondary button, which triggers SecondaryErrorHandlingCommand
    /// </summary>
    [ObservableProperty]
    private string? _secondaryErrorHandlingCommandLabel;

    [ObservableProperty]
    private bool _isPrimaryCommandRunning;

    public GenericErrorViewModel(ILog log, IUserInterfaceState uiState, IErrorHandlingService errorHandlerService)
    {
        _log = log;
        _uiState = uiState;
        _errorHandlerService = errorHandlerService;
    }

    /// <summary>
    /// Sets up the button (if any) to show on the error message.
    /// If no button is provided, the error message will use the default command of the error handling service.
    /// </summary>
    /// <param name="errorDetails">The details to show on the error message view</param>
    /// <param name="command">The command to run when the button is pressed.</param>
    /// <param name="commandLabel">The label of the button shown</param>
    public void ShowError(
        ErrorDetails errorDetails,
        IRelayCommand<ErrorDetails>? command = null,
        string? commandLabel = null,
        IRelayCommand<ErrorDetails>? secondaryCommand = null,
        string? secondaryCommandLabel = null)
    {
        ArgumentNullException.ThrowIfNull(errorDetails);

        ErrorDetailsData = errorDetails;
        ActionText = errorDetails.ActionText;
        CopyText = errorDetails.CopyText;
        HeaderText = errorDetails.HeaderText;

        // A null command or label falls back to the error handling service default, so both
        // primary arguments may be left out.
        ErrorHandlingCommand = command ?? _errorHandlerService.DefaultCommand;
        ErrorHandlingCommandLabel = commandLabel ?? _errorHandlerService.DefaultCommandLabel;

        // Bound as a number: 1 only when a secondary command is given, 0 otherwise. The secondary
        // label gets no default and may stay null.
        SecondaryButtonVisibility = (secondaryCommand is not null) ? 1 : 0;
        SecondaryErrorHandlingCommand = secondaryCommand;
        SecondaryErrorHandlingCommandLabel = secondaryCommandLabel;
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Paired with ViewFinished on unload.
        _uiState.ViewStarted(this);
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private async Task HandleError()
    {
        _log.Information("Calling error handling command");
        // Throws if ShowError has not yet set the details.
        ArgumentNullException.ThrowIfNull(ErrorDetailsData);

        // If the command is async, we need to update the IsPrimaryCommandRunning flag
        if (ErrorHandlingCommand is IAsyncRelayCommand<ErrorDetails> asyncCommand)
        {
            // HideError is not called on this path. IsPrimaryCommandRunning stays true until the
            // command's task completes.
            await ExecuteWithIsRunningUpdate(() => asyncCommand.ExecuteAsync(ErrorDetailsData));
        }
        else if (ErrorHandlingCommand is not null)
        {
            // Synchronous commands run only after the error view is hidden.
            _uiState.HideError();
            ErrorHandlingCommand?.Execute(ErrorDetailsData);
        }
    }

    [RelayCommand]
    private void SecondaryHandleError()
    {
        _log.Information("Calling error handling secondary command");
        ArgumentNullException.ThrowIfNull(ErrorDetailsData);
        // The view is hidden even when no secondary command is set.
        _uiState.HideError();
        SecondaryErrorHandlingCommand?.Execute(ErrorDetailsData);
    }

    private async Task ExecuteWithIsRunningUpdate(Func<Task> executeAsync)
    {
        IsPrimaryCommandRunning = true;
        try
        {
            await executeAsync.Invoke();
        }
        finally
        {
            // Cleared in finally so a failing command still resets the flag; the exception still
            // reaches the caller.
            IsPrimaryCommandRunning = false;
        }
    }
}
