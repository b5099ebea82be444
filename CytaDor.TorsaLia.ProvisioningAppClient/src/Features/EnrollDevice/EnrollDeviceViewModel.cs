/*
 * Runs the device enrollment screen. Loading the view turns on message reception, registers the
 * view with the shared UI state and starts enrollment under a fresh cancellation token. Unloading
 * reverses this and disposes the enrollment service. Enrollment progress arrives as state-changed
 * messages, each mapped to a view state. A successful provisioning also starts joining a meeting
 * room without waiting for it. A message that carries an error cancels the token and shows an
 * error whose retry goes back through HandleError to restart enrollment.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using alroZa.Core.Exceptions;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Mappers;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.EnrollDevice;
public partial class EnrollDeviceViewModel :
    ObservableRecipient,
    ILastVisitedPageAware,
    IRecipient<DeviceDetachedMessage>,
    IRecipient<DeviceEnrollmentStateChangedMessage>,
    IRecipient<NetworkConnectionStatusChangedMessage>,
    IErrorHandlingAware,
    IDisposable
{
    private readonly IEnrollmentService _enrollmentService;
    private readonly ILog _log;
    private readonly IUserInterfaceState _uiState;
    private DeviceEnrollmentState _enrollmentState;
    private string? _enrollmentErrorMessage = null;
    /// <summary>
    /// Created on each load and passed to InitiateEnrollment. It is cancelled when an enrollment
    /// error arrives and released on unload or Dispose.
    /// </summary>
    private CancellationTokenSource? _agentErrorCancellationTokenSource;

    public const double ProgressBarValue = 80;

    /// <summary>
    /// The generated ViewState property raises change notifications, so each assignment below
    /// updates the bound page.
    /// </summary>
    [ObservableProperty]
    private EnrollDeviceViewState _viewState;
    public object? TransientData => null;

    public EnrollDeviceViewModel(IEnrollmentService enrollmentService, ILog log, IUserInterfaceState uiState)
    {
        _enrollmentService = enrollmentService;
        _log = log;
        _uiState = uiState;
    }

    /// <summary>
    /// Only reports the disconnect through the shared UI state; enrollment is not cancelled here.
    /// </summary>
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);

        _uiState.ShowDeviceDisconnectedError();
    }

    public void Receive(NetworkConnectionStatusChangedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        _log.Warning("Received {message}", message.GetType().Name);
    }

    public void Receive(DeviceEnrollmentStateChangedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        // Both fields are overwritten by every message, so a later message without an error clears
        // the stored error text.
        _enrollmentState = message.Value.State;
        _enrollmentErrorMessage = message.Value.ErrorMessage;

        if (message.Value.State == DeviceEnrollmentState.DeviceProvisionedSuccessfully)
        {
            // Fire-and-forget: the handler continues without waiting for the join to start or
            // finish.
            TaskHelper.RunAndForget(() => _enrollmentService.InitiateJoinMeetingRoom());
        }

        // The mapper can return null for states that have no view state of their own; the current
        // view state is then kept.
        ViewState = DeviceEnrollmentStateToViewStateMapper.Map(_enrollmentState) ?? ViewState;

        _log.Information("Enrollment state changed to {state}.", _enrollmentState);

        // This check runs after the view state update, so a failing message still gets its mapped
        // view state.
        if (_enrollmentErrorMessage is not null)
        {
            // Signals the in-flight enrollment through its token. If unload has already cleared
            // the source, the null-conditional call does nothing.
            _agentErrorCancellationTokenSource?.Cancel();
            _log.Warning("Exception raised during enrollment state: {enrollmentState} {exceptionMessage}", _enrollmentState, _enrollmentErrorMessage);
            var errorDetails = new ErrorDetails(
            errorCode: (int)ErrorCodes.UnknownEnrollmentError,
            header: Resources.EnrollDevicePage_UnknownError_Header,
            description: string.Empty,
            action: Resources.EnrollDevicePage_UnknownError_Action);

            // Retry routes into HandleError, which supports only the unknown-enrollment code built
            // just above.
            IRelayCommand<ErrorDetails>? retryCommand = new RelayCommand<ErrorDetails>(HandleError);
            _uiState.ShowError(
                errorDetails,
                retryCommand,
                Resources.EnrollDevicePage_UknownError_DefaultAction);
        }
    }

    public void HandleError(ErrorDetails errorDetails)
    {
        ArgumentNullException.ThrowIfNull(errorDetails);

        // Any code other than the one Receive builds is logged and thrown as
        // InvalidOperationException.
        if (errorDetails.ErrorCode == (int)ErrorCodes.UnknownEnrollmentError)
        {
            _uiState.RetryEnrollment();
        }
        else
        {
            var ex = new InvalidOperationException($"Unsupported error code received by error handler: {errorDetails.ErrorCode}");
            _log.Error(ex, "Unsupported error code received by error handler: {ErrorCode}", errorDetails.ErrorCode);
            throw ex;
        }
    }

    #region IDisposable Implementation

    private bool _disposedValue;
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag makes repeated calls no-ops. Only the managed token source is released, and only
    /// when called from Dispose.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                DisposeAgentErrorCancellationTokenSource();
            }

            _disposedValue = true;
        }
    }

    #endregion IDisposable Implementation

    [RelayCommand]
    private async Task OnLoaded()
    {
        // Activating the recipient registers it for its messages, so enrollment updates are
        // handled only while the page is loaded.
        IsActive = true;

        _uiState.ViewStarted(this);

        var isRestore = _uiState.ViewRestored(this);
        if (isRestore)
        {
            _log.Information("View {viewName} was restored to user", nameof(EnrollDeviceViewModel));
            // navigation back to view, we want to restart enrollment
        }

        // Restored or not, the view always resets and restarts enrollment.
        ViewState = EnrollDeviceViewState.EnrollingDevice;
        _uiState.AuthenticationQuestionAnswered = false;
        // A new source for each load, so a cancellation from an earlier failed attempt does not
        // affect this one.
        _agentErrorCancellationTokenSource = new CancellationTokenSource();
        await _enrollmentService.InitiateEnrollment(_agentErrorCancellationTokenSource.Token);
    }

    [RelayCommand]
    private async Task OnUnloaded()
    {
        // Deactivating first stops late enrollment messages from changing the view state during
        // teardown.
        IsActive = false;
        _uiState.ViewFinished(this);
        ViewState = EnrollDeviceViewState.Default;
        await _enrollmentService.DisposeAsync();
        DisposeAgentErrorCancellationTokenSource();
    }

    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        // Called after the success animation ends, so the UI moves on only once it has been shown.
        _uiState.DeviceEnrolled();
    }

    private void DisposeAgentErrorCancellationTokenSource()
    {
        if (_agentErrorCancellationTokenSource is not null)
        {
            _agentErrorCancellationTokenSource.Dispose();
            _agentErrorCancellationTokenSource = null;
        }
    }
}
