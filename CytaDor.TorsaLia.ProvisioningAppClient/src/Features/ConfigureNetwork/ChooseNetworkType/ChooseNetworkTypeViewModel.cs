/*
 * Lets the user pick Ethernet or Wi-Fi for the connected client device, preselecting the interface
 * the app state already records. Configure is enabled only once a choice is made. It prepares the
 * device for that interface through the SDK, records the choice in the app state and then tells
 * the UI state which path was picked. While loaded, the view model is an active recipient and
 * reacts to device detachment.
 */
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ChooseNetworkType;

public partial class ChooseNetworkTypeViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly IUserInterfaceState _uiState;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ConfigureClickedCommand))]
    private bool _isEthernetSelected;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ConfigureClickedCommand))]
    private bool _isWifiSelected;

    public ChooseNetworkTypeViewModel(IAppState appState, ILog log, ISdkDeviceManipulator sdkDeviceManipulator, IUserInterfaceState uiState)
    {
        _appState = appState;
        _log = log;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _uiState = uiState;
    }

    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    [RelayCommand]
    private void OnLoaded()
    {
        IsActive = true;
        _uiState.ViewStarted(this);

        // Coming back to this page shows the interface picked before.
        IsEthernetSelected = _appState.ClientDevice?.NetworkInterface == NetworkInterface.Ethernet;
        // With no client device, both flags stay false, so Configure starts disabled.
        IsWifiSelected = _appState.ClientDevice?.NetworkInterface == NetworkInterface.WiFi;
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnBackClicked()
    {
        _uiState.NetworkConfigurationCanceled();
    }

    private bool CanConfigure() => IsEthernetSelected || IsWifiSelected;

    [RelayCommand(CanExecute = nameof(CanConfigure))]
    private async Task OnConfigureClicked()
    {
        // A missing client device throws before the device is touched.
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        string serialNumber = _appState.ClientDevice.SerialNumber;

        // Ethernet is checked first, so it wins if both flags are set. Falling through means
        // Wi-Fi, which CanConfigure guarantees was selected.
        if (IsEthernetSelected)
        {
            _log.Information("Ethernet picked as the network interface");
            // Also turns Wi-Fi off, so the device connects through the cable only.
            await _sdkDeviceManipulator.EnsureEthernetIsEnabled(serialNumber);
            // The device call is awaited first, so if it throws, neither the app state nor the UI
            // state learns of the choice.
            _appState.ChangeSelectedNetworkInterface(NetworkInterface.Ethernet);
            _uiState.EthernetConnectionPicked();
            return;
        }

        _log.Information("Wi-Fi picked as the network interface");
        await _sdkDeviceManipulator.EnableWifi(serialNumber);
        _appState.ChangeSelectedNetworkInterface(NetworkInterface.WiFi);
        _uiState.WifiConnectionPicked();
    }
}
