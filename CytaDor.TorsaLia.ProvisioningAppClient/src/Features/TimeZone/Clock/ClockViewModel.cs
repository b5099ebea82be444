/*
 * Backs the page where the chosen time settings are confirmed and written to the device. Its
 * loaded command activates message reception and starts the device clock sync, checking activation
 * again after the first read. Its unloaded command reverses both. Confirm writes the time zone,
 * the NTP server and the current UTC time to the device in that order, awaiting each write, and
 * only then reports the configuration approved. Change only hands control to the user interface
 * state.
 */
using alroZa.Core.Logging;
using alroZa.Core.Time;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.Clock;

public partial class ClockViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly ILog _log;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly ISyncTimeFromDeviceTimer _syncTimeFromDeviceTimer;
    private readonly ITimeService _timeService;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// The page binds the device's clock, which the sync timer keeps replacing, through this.
    /// </summary>
    [ObservableProperty]
    private IAppState _appState;

    public ClockViewModel(IAppState appState, ILog log, ISdkDeviceManipulator sdkDeviceManipulator, ISyncTimeFromDeviceTimer syncTimeFromDeviceTimer, ITimeService timeService, IUserInterfaceState uiState)
    {
        _appState = appState;
        _log = log;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _syncTimeFromDeviceTimer = syncTimeFromDeviceTimer;
        _timeService = timeService;
        _uiState = uiState;
    }

    /// <summary>
    /// Called only while the page is active, since the messenger registration follows IsActive.
    /// </summary>
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    [RelayCommand]
    private async Task OnLoaded()
    {
        IsActive = true;
        _uiState.ViewStarted(this);

        // Awaited so the check below can see an unload that happened in the meantime.
        await _syncTimeFromDeviceTimer.StartSyncingTime();

        // The page may have been left while the first device read was running.
        if (!IsActive)
        {
            _syncTimeFromDeviceTimer.StopSyncingTime();
        }
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        // Cleared first because OnLoaded checks it after its await.
        IsActive = false;
        _syncTimeFromDeviceTimer.StopSyncingTime();
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnChangeClicked()
    {
        _uiState.ClockPageChangeClicked();
    }

    [RelayCommand]
    private async Task OnConfirmClicked()
    {
        // Both checks throw before anything is written, so a missing device or zone stops the
        // command before the device receives any setting.
        ArgumentNullException.ThrowIfNull(AppState.ClientDevice);
        ArgumentNullException.ThrowIfNull(AppState.TimeZone);
        string serialNumber = AppState.ClientDevice.SerialNumber;

        _log.Information("Writing time zone {timeZone}, NTP server {ntpServer} and date to the device", AppState.TimeZone.IanaId, AppState.NtpServer);
        await _sdkDeviceManipulator.SetTimeZone(serialNumber, AppState.TimeZone.IanaId);
        await _sdkDeviceManipulator.SetNtpServer(serialNumber, AppState.NtpServer);
        // The device keeps its clock in UTC.
        await _sdkDeviceManipulator.SetDateTime(serialNumber, _timeService.UtcNow);

        // Reached only after all three writes complete; an exception from any write leaves this
        // command and skips the approval.
        _uiState.TimeConfigurationApproved();
    }
}
