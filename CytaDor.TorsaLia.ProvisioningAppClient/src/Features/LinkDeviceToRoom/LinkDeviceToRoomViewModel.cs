/*
 * Shows the room name taken from the shared app state, lets the user edit it, and writes it back
 * before moving to the next step. The view model listens for DeviceDetachedMessage only while the
 * page is loaded, because IsActive is switched on and off by the Loaded and Unloaded commands. A
 * detach message received in that time shows the device-disconnected error.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.LinkDeviceToRoom;

/// <summary>
/// View model for dialog <see cref="LinkDeviceToRoomPage" />.
/// </summary>
public partial class LinkDeviceToRoomViewModel : ObservableRecipient, ILastVisitedPageAware, IRecipient<DeviceDetachedMessage>
{
    /// <summary>
    /// The value of progress bar
    /// </summary>
    public const double ProgressBarValue = 50;

    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// The MVVM toolkit generates a RoomName property from this field. That property is bound to
    /// the view and also returned as TransientData.
    /// </summary>
    [ObservableProperty]
    private string? _roomName;

    /// <inheritdoc />
    public object? TransientData => RoomName;

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkDeviceToRoomViewModel" /> class.
    /// </summary>
    /// <param name="appState">The application state.</param>
    /// <param name="uiState">UI state object</param>
    /// <param name="log">The log.</param>
    /// <param name="provisioningGoogleAnalyticsFacade">Measures statistics in Google Analytics.</param>
    public LinkDeviceToRoomViewModel(IAppState appState, IUserInterfaceState uiState, ILog log, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        _appState = appState;
        _uiState = uiState;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
    }

    /// <inheritdoc />
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        // The user is not asked what to do here; the error is shown with all three optional
        // arguments left null.
        _uiState.ShowDeviceDisconnectedError(null, null, null);
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Setting IsActive registers this instance as a recipient, so Receive is called only while
        // the page is loaded.
        IsActive = true;
        _uiState.ViewStarted(this);

        // Copies the stored name into the bindable property; edits stay local until Next is
        // clicked.
        RoomName = _appState.RoomName;
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomNameEvent("from_provisioning_code"));
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        // Deactivating unregisters the message handler, so a detach after leaving the page no
        // longer shows this page's error.
        IsActive = false;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private Task NextClicked()
    {
        // The edited name must be stored before RoomCreated, which moves the flow on.
        _appState.RoomName = RoomName;
        _uiState.RoomCreated();
        return Task.CompletedTask;
    }
}
