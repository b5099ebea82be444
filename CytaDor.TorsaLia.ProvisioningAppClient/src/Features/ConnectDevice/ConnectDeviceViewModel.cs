/*
 * Shows the detected state when a device is attached, or is already present on load, then checks
 * its firmware. It then either finishes the view or shows an incompatible-firmware error. Leaving
 * the page waits for two steps that may finish in either order: the connected animation and the
 * firmware check. Each step sets its own flag and calls NavigateToNextPage, which acts only once
 * both flags are set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectDevice;

public partial class ConnectDeviceViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly IFirmwareUpdateService _firmwareUpdateService;
    private readonly ILog _log;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly IProvisioningGoogleAnalyticsFacade _googleAnalyticsFacade;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// Both _animationFinished and _firmwareUpdateChecked must be true before NavigateToNextPage
    /// acts, and each detection resets them.
    /// </summary>
    private bool _animationFinished;

    private bool _firmwareUpdateChecked;

    private bool _isFirmwareUpdateRequired;

    [ObservableProperty]
    private ConnectDeviceViewState _state;

    public ConnectDeviceViewModel(
        IAppState appState,
        IFirmwareUpdateService firmwareUpdateService,
        ILog log,
        IUserInterfaceState uiState,
        IProvisioningAppClientSettings settings,
        IProvisioningGoogleAnalyticsFacade googleAnalyticsFacade)
    {
        _appState = appState;
        _firmwareUpdateService = firmwareUpdateService;
        _log = log;
        _googleAnalyticsFacade = googleAnalyticsFacade;
        _settings = settings;
        _uiState = uiState;
    }

    /// <summary>
    /// A detach only returns the page to the connect prompt and leaves both progress flags as they
    /// are.
    /// </summary>
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        State = ConnectDeviceViewState.ConnectDevice;
    }

    [RelayCommand]
    private async Task OnLoaded()
    {
        // Activating the recipient registers it for DeviceDetachedMessage. Attach messages are
        // registered separately, through a lambda that awaits HandleDetectedDevice.
        IsActive = true;
        _uiState.ViewStarted(this);
        WeakReferenceMessenger.Default.Register<ConnectDeviceViewModel, DeviceAttachedMessage>(this,
            async (recipient, message) => { await recipient.HandleDetectedDevice(); });
        // A device already present is handled at once instead of waiting for an attach message.
        if (_appState.ClientDevice is null)
        {
            State = ConnectDeviceViewState.ConnectDevice;
        }
        else
        {
            await HandleDetectedDevice();
        }
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        // This undoes both registrations made in OnLoaded.
        WeakReferenceMessenger.Default.Unregister<DeviceAttachedMessage>(this);
        IsActive = false;
        State = ConnectDeviceViewState.Default;
    }

    [RelayCommand]
    private void DeviceConnectedAnimationOnComplete()
    {
        _animationFinished = true;
        NavigateToNextPage();
    }

    private void NavigateToNextPage()
    {
        // Example: the check finishes first, giving flags (false, true), so nothing happens. When
        // the animation completes the flags become (true, true), and the view finishes or the
        // error shows.
        if (_animationFinished && _firmwareUpdateChecked)
        {
            if (_isFirmwareUpdateRequired)
            {
                ShowIncompatibleFirmwareVersionError();
            }
            else
            {
                _uiState.ViewFinished(this);
            }
        }
    }

    private async Task HandleDetectedDevice()
    {
        // A new detection waits for its own animation and check.
        _animationFinished = false;
        _firmwareUpdateChecked = false;
        State = ConnectDeviceViewState.DeviceDetected;

        // When the check is skipped, _isFirmwareUpdateRequired keeps the value from any earlier
        // check.
        if (_settings.SkipFirmwareVersionCheck)
        {
            _log.Debug("SkipFirmwareVersionChecking set to true. Skipping firmware version checking.");
            _firmwareUpdateChecked = true;
        }
        else
        {
            await CheckFirmwareVersion();
        }

        NavigateToNextPage();
    }

    private async Task CheckFirmwareVersion()
    {
        var device = _appState.ClientDevice;
        ArgumentNullException.ThrowIfNull(device);
        ArgumentNullException.ThrowIfNull(device.Firmware.Version);

        _isFirmwareUpdateRequired = await _firmwareUpdateService.IsFirmwareUpdateRequired();
        if (_isFirmwareUpdateRequired)
        {
            _log.Error("Unsupported firmware version {version} detected on device: {device}", device.Firmware.Version.ToString(), device.DeviceName);

            TaskHelper.RunAndForget(() => _googleAnalyticsFacade.TrackIncompatibleFirmwareVersionEvent());
        }
        else
        {
            _log.Information("Firmware is up to date. Update is not needed.");
        }
        // If the service call throws, this flag stays false and this detection never navigates.
        _firmwareUpdateChecked = true;
    }

    private void ShowIncompatibleFirmwareVersionError()
    {
        State = ConnectDeviceViewState.ConnectDevice;
        _uiState.ShowIncompatibleFirmwareVersionError();
    }
}
