/*
 * Backs the page that summarises a provisioned room, turning the shared app state into display
 * strings and passing the page's buttons on to the user interface state. The page's loaded and
 * unloaded commands bracket its life: loading switches on message reception and starts the device
 * clock sync, and unloading switches both off and reports the view finished. While active, a
 * device detachment message becomes the disconnected error. Done records the completion in
 * analytics without waiting, marks the room complete in the app state, and then tells the user
 * interface state.
 */
using System.Globalization;
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.Room;

/// <summary>
/// The summary of the provisioned room; from here the time or the network can be set again.
/// </summary>
public partial class RoomViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ISyncTimeFromDeviceTimer _syncTimeFromDeviceTimer;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// The page binds the device's clock, which the sync timer keeps replacing, through this.
    /// </summary>
    [ObservableProperty]
    private IAppState _appState;

    public RoomViewModel(IAppState appState, ILog log, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade, ISyncTimeFromDeviceTimer syncTimeFromDeviceTimer, IUserInterfaceState uiState)
    {
        _appState = appState;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _syncTimeFromDeviceTimer = syncTimeFromDeviceTimer;
        _uiState = uiState;
    }

    /// <summary>
    /// Invariant culture formats the template the same way in every locale, and a null room name
    /// leaves an empty gap rather than throwing.
    /// </summary>
    public string DeviceInRoom => string.Format(CultureInfo.InvariantCulture, Resources.RoomPage_Panacast50InRoomTemplate_Label, AppState.RoomName);

    /// <summary>
    /// With a device but no firmware record the template still formats with an empty version slot,
    /// so null comes back only when there is no device at all.
    /// </summary>
    public string? FirmwareVersion => AppState.ClientDevice is null
        ? null
        : string.Format(CultureInfo.InvariantCulture, Resources.RoomPage_FirmwareTemplate_Label, AppState.ClientDevice.Firmware?.Version);

    /// <summary>
    /// A missing device counts as not connected, just as Connected being false does.
    /// </summary>
    public string NetworkStatus => AppState.ClientDevice?.Connected == true
        ? Resources.RoomPage_NetworkConnected_Label
        : Resources.RoomPage_NetworkNotConnected_Label;

    /// <summary>
    /// The zone picked in this session wins over the device's own. For example, no session choice
    /// and a device zone gives the device zone's display name, and neither gives the resource
    /// default.
    /// </summary>
    public string TimeZoneDisplayName => (AppState.TimeZone ?? AppState.ClientDevice?.TimeZone)?.DisplayName ?? Resources.RoomPage_TimeZone_Default;

    /// <summary>
    /// Called only while IsActive is true, because ObservableRecipient registers its IRecipient
    /// interfaces with the messenger on activation and unregisters them on deactivation.
    /// </summary>
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    /// <summary>
    /// Activating before the sync starts means a detachment during the first device read is already
    /// reported. The toolkit generates LoadedCommand from this method.
    /// </summary>
    [RelayCommand]
    private async Task OnLoaded()
    {
        IsActive = true;
        _uiState.ViewStarted(this);

        // Awaited so the check below can see an unload that happened during the first read.
        await _syncTimeFromDeviceTimer.StartSyncingTime();

        // The page may have been left while the first device read was running.
        if (!IsActive)
        {
            // OnUnloaded's own stop may have run before the start finished, so it is repeated
            // here.
            _syncTimeFromDeviceTimer.StopSyncingTime();
        }
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        // IsActive is cleared first because OnLoaded reads it after its await to learn that the
        // page was left.
        IsActive = false;
        _syncTimeFromDeviceTimer.StopSyncingTime();
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnEditTimeClicked()
    {
        // Only hands the request to the user interface state; nothing is written to the device
        // here.
        _uiState.TimeReconfigurationStarted();
    }

    [RelayCommand]
    private void OnConfigureNetworkClicked()
    {
        // The network path starts at the choice of interface and ends in a new enrollment.
        _uiState.RetryEnrollment();
    }

    [RelayCommand]
    private void OnDoneClicked()
    {
        // Not awaited, so the completion steps below do not wait for the tracking call.
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomCompletedEvent(EventType.Success));
        // The app state records the completion before the user interface state is told of it.
        AppState.RoomCompleted();
        _uiState.RoomCompleted();
    }
}
