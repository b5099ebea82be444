/*
 * Edits the proxy settings of the connected client device. Type, address, port and optional
 * credentials are bound to the page, built into a ProxyDetails and written to the device as a URI
 * when Save is pressed. Fields are filled from details restored with the page through
 * TransientData, or else from details saved in the app state; details are stored again only when
 * SaveProxyDetails is checked. ViewState moves from EnterProxy to UpdatingProxy to
 * ProxyUpdatedSuccessfully, and back to Default on unload. While loaded, the view model reacts to
 * device detachment.
 */
using System.Globalization;
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyServerConfiguration;

public partial class ProxyServerConfigurationViewModel : ObservableRecipient, ILastVisitedPageAware, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// Every input re-runs IsProxyDetailsValid on change, so Save follows the current entries.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveClickedCommand))]
    private ProxyType? _selectedProxyType;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveClickedCommand))]
    private string _serverAddress = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveClickedCommand))]
    private string _portNumber = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveClickedCommand))]
    private string _username = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveClickedCommand))]
    private string _password = string.Empty;

    [ObservableProperty]
    private bool _saveProxyDetails;

    [ObservableProperty]
    private bool _useSavedInformation;

    [ObservableProperty]
    private ProxyServerConfigurationViewState _viewState;

    public ProxyServerConfigurationViewModel(
        IAppState appState,
        ILog log,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade,
        ISdkDeviceManipulator sdkDeviceManipulator,
        IUserInterfaceState uiState)
    {
        _appState = appState;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _uiState = uiState;
    }

    /// <summary>
    /// Built once per instance from the ProxyType enum through EnumHelper.
    /// </summary>
    public IEnumerable<EnumValueDescription> ProxyTypes { get; } = EnumHelper.GetAllValuesAndDescriptions(typeof(ProxyType));

    /// <summary>
    /// Saved details belong to the organization's tenant; AppState drops them when another one
    /// connects.
    /// </summary>
    public bool HasSavedInformation => _appState.ProxyDetails is not null;

    /// <summary>
    /// The details as entered, handed back when this page is restored.
    /// </summary>
    public object? TransientData => CreateProxyDetails();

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

        // Restored data takes precedence; saved details are offered only when nothing was
        // restored.
        if (_uiState.RestoredViewTransientData(this) is ProxyDetails restoredProxyDetails)
        {
            ShowProxyDetails(restoredProxyDetails);
            _log.Information("View {viewName} was restored to user with proxy details", nameof(ProxyServerConfigurationViewModel));
        }
        else
        {
            // Setting the value it already holds raises no change callback, so saved details fill
            // the fields only when this flips from false to true.
            UseSavedInformation = HasSavedInformation;
        }

        ViewState = ProxyServerConfigurationViewState.EnterProxy;
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        // Reset on unload, so the next load starts from Default before moving to EnterProxy.
        ViewState = ProxyServerConfigurationViewState.Default;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnBackClicked()
    {
        _uiState.ProxyConfigurationCanceled();
    }

    /// <summary>
    /// Save can run only when IsValid returns null for a freshly built ProxyDetails.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsProxyDetailsValid))]
    private async Task OnSaveClicked()
    {
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        ProxyDetails proxyDetails = CreateProxyDetails();

        ViewState = ProxyServerConfigurationViewState.UpdatingProxy;
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackProxyServerDetailsEditedEvent(proxyDetails.ProxyType!.Value));
        _log.Information("Writing proxy configuration to device");
        // ViewState stays UpdatingProxy while this is awaited. Saving to the app state and the
        // success state follow only once the write returns.
        await _sdkDeviceManipulator.UpdateProxyConfiguration(_appState.ClientDevice.SerialNumber, new Uri(proxyDetails.ToString()));

        if (SaveProxyDetails)
        {
            // Saved details carry the selected organization's tenant id, or an empty string when
            // there is none.
            _appState.SaveProxy(proxyDetails);
        }

        ViewState = ProxyServerConfigurationViewState.ProxyUpdatedSuccessfully;
    }

    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        _uiState.ProxyConfigurationFinished();
    }

    /// <summary>
    /// The generated setter calls this only on a real change; unchecking the box leaves the fields
    /// as they are.
    /// </summary>
    partial void OnUseSavedInformationChanged(bool value)
    {
        if (value && _appState.ProxyDetails is not null)
        {
            ShowProxyDetails(_appState.ProxyDetails);
        }
    }

    private bool IsProxyDetailsValid() => CreateProxyDetails().IsValid() is null;

    /// <summary>
    /// Port example: '8080' gives 8080, while ' 8080', '+80', '-1' or a number beyond int range
    /// give null, because NumberStyles.None allows digits only.
    /// </summary>
    private ProxyDetails CreateProxyDetails() => new()
    {
        ProxyType = SelectedProxyType,
        ServerAddress = ServerAddress,
        // An entry that is not a whole number leaves the port unset, which IsValid reports.
        ServerPort = int.TryParse(PortNumber, NumberStyles.None, CultureInfo.InvariantCulture, out int port) ? port : null,
        Username = Username,
        Password = Password,
        TenantId = _appState.SelectedOrganization?.TenantId ?? string.Empty
    };

    /// <summary>
    /// Nulls become empty strings, and each assignment re-evaluates Save's CanExecute.
    /// </summary>
    private void ShowProxyDetails(ProxyDetails proxyDetails)
    {
        SelectedProxyType = proxyDetails.ProxyType;
        ServerAddress = proxyDetails.ServerAddress ?? string.Empty;
        PortNumber = proxyDetails.ServerPort?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
        Username = proxyDetails.Username ?? string.Empty;
        Password = proxyDetails.Password ?? string.Empty;
    }
}
