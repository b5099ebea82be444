/*
 * View model for the Wi-Fi selection screen. On load it starts receiving messages, asks the SDK
 * service to scan for the current client device, and starts a timeout timer. Each
 * WifiNetworksUpdatedMessage rebuilds the list from the device's networks in app state, and a
 * non-empty list stops the timer. If the timer elapses while the list is still empty, the view
 * shows that no networks were found and drops the scan handle. Picking a network or adding one
 * writes to app state and hands navigation to the UI state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.SelectWifi;

public partial class SelectWifiViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>, IRecipient<WifiNetworksUpdatedMessage>, IDisposable
{
    public WifiNetwork? SelectedValue
    {
        get => _selectedValue;

        set
        {
            // Every assignment, null included, is tracked, stored in app state and moves the UI on
            // to Wi-Fi configuration. Tracking is handed to RunAndForget because a setter cannot
            // await it.
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackWifiSelected("Wifi selected"));
            _selectedValue = value;
            _appState.WifiNetwork = value;
            _uiState.ConfigureWifi();
        }
    }

    private readonly ILog _log;

    private readonly IUserInterfaceState _uiState;

    private readonly IAppState _appState;

    private readonly ISdkService _sdkService;

    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;

    /// <summary>
    /// Elapsed is wired in the constructor. The timer auto-resets by default, so
    /// SetWifiScanTimedOut stops it itself.
    /// </summary>
    private readonly System.Timers.Timer _wifiScanTimer = new(Constants.WifiScanTimeInMiliseconds);

    [ObservableProperty]
    private SelectWifiViewState _viewState;

    private WifiNetwork? _selectedValue;

    [ObservableProperty]
    private List<WifiNetwork> _wifiNetworks = new();

    private IDisposable? _wifiScan;

    private bool disposedValue;

    public SelectWifiViewModel(ILog log, IUserInterfaceState uiState, IAppState appState, ISdkService sdkService, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        _log = log;
        _uiState = uiState;
        _appState = appState;
        _sdkService = sdkService;
        _wifiScanTimer.Elapsed += SetWifiScanTimedOut;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
    }

    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    public void Receive(WifiNetworksUpdatedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        ResetNetworkFetchingState();

        // Networks are ordered by strongest signal first: qualities 30 and 80 give the order 80,
        // 30. The dictionary key becomes the first WifiNetwork argument.
        var networks = _appState.ClientDevice?.WifiNetworks?.OrderByDescending(network => network.Value.MaxSignalQuality).Select((c, i) => new WifiNetwork(c.Key, c.Value.MaxSignalQuality, c.Value.Protocols, c.Value.FrequencyBands)).ToList();

        if (networks is null || !networks.Any())
        {
            // An empty result leaves the timer running, so the timeout can still report that no
            // networks were found.
            WifiNetworks = new();
        }
        else
        {
            WifiNetworks = networks;
            _wifiScanTimer.Stop();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes a second Dispose call do nothing.
        if (!disposedValue)
        {
            if (disposing)
            {
                _wifiScanTimer?.Dispose();
                DisposePreviousWifiScan();
            }

            disposedValue = true;
        }
    }

    [RelayCommand]
    private async Task OnLoaded()
    {
        // Activating first registers both Receive handlers before the scan starts, so no update is
        // missed.
        IsActive = true;
        _uiState.ViewStarted(this);
        await ScanWifi();
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        DisposePreviousWifiScan();
        _wifiScanTimer.Stop();
        IsActive = false;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private async Task RescanClicked()
    {
        DisposePreviousWifiScan();
        // Stopped so that the new scan's 40 seconds start again when ScanWifi starts the timer.
        _wifiScanTimer.Stop();
        // Clearing the device's cached networks stops the old results from coming back when the
        // next update is rebuilt.
        _appState.ClientDevice?.WifiNetworks?.Clear();
        await ScanWifi();
    }

    [RelayCommand]
    private void BackClicked()
    {
        _uiState.CancelWifiSelection();
    }

    [RelayCommand]
    private void NewClicked()
    {
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackNewWifiSelected("Add Wifi network"));
        // Clears any earlier selection from app state before moving to the add-network flow.
        _appState.WifiNetwork = null;
        _uiState.AddWifi();
    }

    private async Task ScanWifi()
    {
        var device = _appState.ClientDevice;
        // Throws before ViewState changes when no client device is set.
        ArgumentNullException.ThrowIfNull(device);
        ViewState = SelectWifiViewState.FetchingNetworks;
        _wifiScan = await _sdkService.ScanWifi(device.SerialNumber);
        // The timeout is counted from when the scan call returns, not from when it was requested.
        _wifiScanTimer.Start();
    }

    private void DisposePreviousWifiScan()
    {
        if (_wifiScan is null)
        {
            return;
        }

        _wifiScan.Dispose();
        _wifiScan = null;
    }

    /// <summary>
    /// System.Timers raises Elapsed on a thread-pool thread, not the UI thread.
    /// </summary>
    private void SetWifiScanTimedOut(object? sender, ElapsedEventArgs e)
    {
        _wifiScanTimer.Stop();

        // If networks have already arrived, they are kept and the scan stays open.
        if (WifiNetworks?.Any() == true)
        {
            return;
        }

        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackNoWifiFound());
        ViewState = SelectWifiViewState.NoNetworksFound;
        DisposePreviousWifiScan();
    }

    private void ResetNetworkFetchingState()
    {
        // Only FetchingNetworks returns to Default. A NoNetworksFound state stays as it is even
        // when networks arrive later.
        ViewState = ViewState == SelectWifiViewState.FetchingNetworks ? SelectWifiViewState.Default : ViewState;
    }
}
