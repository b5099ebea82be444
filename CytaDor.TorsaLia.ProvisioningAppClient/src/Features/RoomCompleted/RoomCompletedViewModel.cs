using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.RoomCompleted;

/// <summary>
/// View model for the page informing the client if he wants to add another room, that the room was created successfully.
/// </summary>
public partial class RoomCompletedViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly IUserInterfaceState _uiState;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;

    /// <summary>
    /// Initializes a new instance of the <see cref="RoomCompletedViewModel" /> class.
    /// </summary>
    /// <param name="appState">The application state.</param>
    /// <param name="uiState">State of the user interface.</param>
    /// <param name="log">The log.</param>
    /// <param name="provisioningGoogleAnalyticsFacade"> Measures statistics in Google Analytics.</param>
    public RoomCompletedViewModel(IAppState appState, IUserInterfaceState uiState, ILog log, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        _appState = appState;
        _uiState = uiState;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
    }

    /// <inheritdoc />
    public void Receive(DeviceDetachedMessage message)
    {
        // The message is dereferenced below, so a null message fails here with a clear argument
        // error instead of later.
        ArgumentNullException.ThrowIfNull(message);

        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        // Tracked before ResetState so the event still carries the room count of the finished
        // session.
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackMultipleRoomCompletedEvent("start", _appState.NumberOfRooms));
        // State is cleared before the UI is told, so the next page starts with no room from the
        // previous run.
        _appState.ResetState();
        _uiState.DeviceSuccessfullyDetachedAfterRoomCompletion(message.Value);
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Setting IsActive registers this recipient, so DeviceDetachedMessage is only handled
        // while the page is loaded.
        IsActive = true;
        _uiState.ViewStarted(this);
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        // Deactivating unregisters the recipient, so a detach after leaving the page no longer
        // resets the state.
        IsActive = false;
        _uiState.ViewFinished(this);
    }
}
