/*
 * Runs the firmware update screen. Loading the page turns on message reception, registers the view
 * with the UI state and starts an update. Unloading turns reception off, unregisters the view and
 * resets the view state. The update service is only started here, and its progress, success and
 * failure come back as messenger messages that set ViewState and Percentage. Each success or
 * failure handler sets ExitEnabled back to true, and each failure handler gives the UI state a
 * retry command that starts the update again.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.FirmwareUpdate;
public partial class FirmwareUpdateViewModel(
    ILog log,
    IUserInterfaceState uiState,
    IFirmwareUpdateService firmwareUpdateService,
    IAppState appState)
    : ObservableRecipient,
      ILastVisitedPageAware,
      IRecipient<DeviceFirmwareUpdateStateChangedMessage>,
      IRecipient<DeviceFirmwareUpdateSucceededMessage>,
      IRecipient<DeviceFirmwareUpdateFailedMessage>,
      IRecipient<UsbMassStorageDisabledMessage>
{
    private readonly ILog _log = log;
    private readonly IUserInterfaceState _uiState = uiState;
    private readonly IFirmwareUpdateService _firmwareUpdateService = firmwareUpdateService;
    private readonly IAppState _appState = appState;

    [ObservableProperty]
    private FirmwareUpdateViewState _viewState;

    /// <summary>
    /// Changing Percentage also raises a change notification for DegProgress, which is computed
    /// from it.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DegProgress))]
    private int _percentage;

    /// <summary>
    /// Maps 0–100 percent onto 0–360 degrees, rounded to the nearest whole degree: 42 percent gives
    /// 151.2, shown as 151.
    /// </summary>
    public int DegProgress => (int)Math.Round(Percentage * 3.6);

    public object? TransientData => null;

    public void Receive(DeviceFirmwareUpdateStateChangedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        Percentage = message.Value.Percentage;
        // Any progress message moves the view out of PreparingUpdate into UpdatingFirmware, so the
        // first one ends the preparing state.
        ViewState = FirmwareUpdateViewState.UpdatingFirmware;
    }

    public void Receive(DeviceFirmwareUpdateSucceededMessage message)
    {
        ViewState = FirmwareUpdateViewState.FirmwareUpdateSucceeded;
        _log.Information("FirmwareUpdate succeeded");
        _uiState.ExitEnabled = true;
    }

    public void Receive(UsbMassStorageDisabledMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        ViewState = FirmwareUpdateViewState.FirmwareUpdateFailed;
        Percentage = 0;
        // The retry command ignores its ErrorDetails argument. Running it calls UpdateFirmware,
        // which sets PreparingUpdate and disables exit again.
        _uiState.ShowUsbMassStorageDisabled(new RelayCommand<ErrorDetails>(_ => UpdateFirmware()));
        _log.Information("FirmwareUpdate failed (retriable)");

        _uiState.ExitEnabled = true;
    }

    public void Receive(DeviceFirmwareUpdateFailedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        ViewState = FirmwareUpdateViewState.FirmwareUpdateFailed;
        Percentage = 0;
        _uiState.ExitEnabled = true;

        // Without a client device in the app state no retry is offered, and the dialog's command
        // shows the device-disconnected error instead.
        if (_appState.ClientDevice == null)
        {
            _log.Information("FirmwareUpdate failed and device not detected");
            _uiState.ShowFirmwareUpgradeFailed(new RelayCommand<ErrorDetails>(_ => _uiState.ShowDeviceDisconnectedError()));
            return;
        }

        var exitCode = message.Value;

        var retryCommand = new RelayCommand<ErrorDetails>(_ => UpdateFirmware());

        _log.Information("FirmwareUpdate failed (retriable) with exit code: {exitCode}", exitCode);

        // Only the device-busy exit code gets its own header, action text and button label. Every
        // other code falls through to the default failure dialog.
        if (SupportedFwuExitCode.DeviceBusyCallOrStreaming == exitCode)
        {
            var errorDetails = new ErrorDetails((int)SupportedFwuExitCode.DeviceBusyCallOrStreaming, Resources.Errors_FirmwareUpdate_ErrorCode40_Header, string.Empty, Resources.Errors_FirmwareUpdate_ErrorCode40_Action);
            string customButtonText = Resources.Errors_FirmwareUpdate_ErrorCode40__CustomAction;
            _uiState.ShowFirmwareUpgradeFailed(retryCommand, errorDetails, customButtonText);
            return;
        }

        _uiState.ShowFirmwareUpgradeFailed(retryCommand);
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Setting IsActive registers this recipient with the messenger for each IRecipient message
        // type, so update messages reach the handlers above only while the page is loaded.
        IsActive = true;
        _uiState.ViewStarted(this);
        if (_uiState.ViewRestored(this))
        {
            _log.Information("View {viewName} was restored to user", nameof(FirmwareUpdateViewModel));
        }
        // An update starts on every load, including when the view was restored.
        UpdateFirmware();
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        _uiState.ViewFinished(this);
        // Deactivation happens first, so no late message can change the state after it is reset to
        // Default.
        ViewState = FirmwareUpdateViewState.Default;
    }

    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        _uiState.FirmwareUpdated();
    }

    private void UpdateFirmware()
    {
        // Shown until the first progress or failure message arrives.
        ViewState = FirmwareUpdateViewState.PreparingUpdate;

        _uiState.ExitEnabled = false;
        // Initialize is not awaited here. Its outcome arrives only through the messages handled
        // above; a failure before it sends any is reported as a failed update.
        TaskHelper.RunAndForget(async () =>
            await App.Current.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    await _firmwareUpdateService.Initialize();
                }
                catch (Exception e)
                {
                    _log.Error(e, "Firmware update could not be started");
                    _appState.FirmwareUpdateFailed();
                }
            }));
    }
}
