/*
 * Holds the process-wide provisioning session: the attached device, the organization found by a
 * validated code and its token, room, network, proxy and firmware data. Callers report events
 * through its methods. Device changes replace ClientDevice with a modified record copy, and many
 * events then send a message through the weak-reference messenger. Organization choice takes two
 * steps: CodeValidatedForOrganization records the detected organization, and OrganizationConnected
 * promotes it to SelectedOrganization. The constructor hooks the process, dispatcher and task
 * exception events, so errors are logged and the app shuts down only when no recipient answers
 * ExceptionRaisedMessage or the runtime is already terminating.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.DeviceModels.Contracts.Devices;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Services;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core;

namespace CytaDor.TorsaLia.ProvisioningAppClient.State;

[RegisterAsGlobalSingleton]
public partial class AppState : ObservableObject, IAppState
{
    /// <summary>
    /// Created last in the constructor with this instance, so the actions it returns for exit codes
    /// can act on this state.
    /// </summary>
    private readonly FwuExitCodeClassifier _exitCodeClassifier;
    private readonly ILog _log;
    private readonly ITokenProvider _tokenProvider;
    /// <summary>
    /// Changed only by assigning a whole new record, often a with-copy, so each update raises the
    /// generated property-change notification.
    /// </summary>
    [ObservableProperty] private ClientDevice? _clientDevice;
    /// <summary>
    /// The organization whose code was validated but not yet connected; OrganizationConnected
    /// copies it into SelectedOrganization, and it raises no notifications itself.
    /// </summary>
    private Organization? _detectedOrganization;
    [ObservableProperty] private ClientDevice? _lastConnectedClientDevice;
    [ObservableProperty] private string? _roomName;
    [ObservableProperty] private bool _isRoomCodeUsed;
    [ObservableProperty]
    private Organization? _selectedOrganization;
    public WifiNetwork? WifiNetwork { get; set; }
    public ClientConfiguration? ClientConfiguration { get; set; }
    public int NumberOfRooms { get; internal set; }
    public string? NtpServer { get; set; }
    public CustomTimeZoneInfo? TimeZone { get; set; }
    public ProxyDetails? ProxyDetails { get; set; }
    /// <summary>
    /// Exposed read-only, but AddRequiredFirmwareVersion casts it back to Dictionary to mutate it,
    /// so the initializer must stay a Dictionary.
    /// </summary>
    public IReadOnlyDictionary<int, FirmwareResponse> RequiredFirmwareVersions { get; } = new Dictionary<int, FirmwareResponse>();
    public bool SingleInstance { get; set; } = true;

    public AppState(ILog log, ITokenProvider tokenProvider)
    {
        _log = log;
        _tokenProvider = tokenProvider;
        // IsTerminating is passed through, so a terminating runtime takes the shutdown path even
        // if a recipient answered.
        AppDomain.CurrentDomain.UnhandledException += (_, args) =>
        {
            LogUnhandledException((Exception)args.ExceptionObject, "UnhandledException", args.IsTerminating);
        };

        if (Application.Current is not null)
        {
            // Marking the exception handled keeps the dispatcher running; LogUnhandledException
            // then decides whether to shut down. When no WPF Application exists at construction,
            // this hook is not attached.
            Application.Current.Dispatcher.UnhandledException += (_, args) =>
            {
                args.Handled = true;
                LogUnhandledException(args.Exception, "UnhandledException", false);
            };
        }

        TaskScheduler.UnobservedTaskException += (_, args) =>
        {
            if (!args.Observed)
            {
                args.SetObserved();
            }

            // Only aggregates holding at least one DeviceConnectorException reach
            // LogUnhandledException, which may shut down; an aggregate of a single
            // TimeoutException, or an empty one, is only logged as a warning.
            if (args.Exception.InnerExceptions.Count is 0 || args.Exception.InnerExceptions.All(exception => exception is not DeviceConnectorException))
            {
                _log.Warning(args.Exception, "[{unhandledExceptionType}] An UnobservedTaskException {ExceptionType} exception has been handled. Application will not exit.", "UnobservedTaskException", nameof(DeviceConnectorException));
                return;
            }

            LogUnhandledException(args.Exception, "UnobservedTaskException", false);
        };
        
        _exitCodeClassifier = new FwuExitCodeClassifier(this);
    }

    public void AddRequiredFirmwareVersion(int productId, FirmwareResponse requiredFirmwareInformation)
    {
        // Remove then Add means the latest call wins for a product id, as with indexer assignment.
        var dictionary = (Dictionary<int, FirmwareResponse>)RequiredFirmwareVersions;
        // Check if the key already exists
        if (dictionary.ContainsKey(productId))
        {
            // Remove the existing entry
            dictionary.Remove(productId);
        }

        // Add the new key-value pair
        dictionary.Add(productId, requiredFirmwareInformation);
    }

    /// <summary>
    /// Clears organization and token
    /// </summary>
    public void ClearOrganization()
    {
        // Clears both the promoted and the detected organization, so a later OrganizationConnected
        // cannot restore the old one.
        SelectedOrganization = null;
        _detectedOrganization = null;
        _tokenProvider.Token = null;
    }

    /// <summary>
    /// Does not set SelectedOrganization. IsRoomCodeUsed is true only for a non-empty room name, so
    /// null or "" gives false. The token is set before the message goes out, so recipients already
    /// see it.
    /// </summary>
    public void CodeValidatedForOrganization(Organization organization)
    {
        ArgumentNullException.ThrowIfNull(organization);
        _detectedOrganization = organization;
        RoomName = organization.RoomName;
        IsRoomCodeUsed = !string.IsNullOrEmpty(organization.RoomName);
        _tokenProvider.Token = organization.JwtToken;
        Send(new OrganizationSelectedMessage(organization));
    }

    public void DeviceAttached(ClientDevice device)
    {
        ArgumentNullException.ThrowIfNull(device);
        _log.Information("Device attached {deviceName} (SN: {deviceSerialNumber}, PID: {deviceProductId} VARIANT: {deviceVariant}).", device.DeviceName, device.SerialNumber, device.ProductId, device.Variant);
        
        // Keeps ClientDevice and LastConnectedClientDevice from both holding a device at once.
        LastConnectedClientDevice = null;
        ClientDevice = device;
        Send(new DeviceAttachedMessage(device));
    }

    public void DeviceDetached(ClientDetachedDevice device)
    {
        ArgumentNullException.ThrowIfNull(device);
        // The detached device moves into LastConnectedClientDevice, and the current device is
        // cleared.
        LastConnectedClientDevice = device;
        ClientDevice = null;
        Send(new DeviceDetachedMessage(device));
    }

    public void InitializeNetworkParameters(string ip, bool connected, string eapMethod, string authenticationMethod)
    {
        ArgumentNullException.ThrowIfNull(ip);
        // Unlike the other device updaters, which return quietly, this throws when no device is
        // attached; it sends no message.
        ArgumentNullException.ThrowIfNull(ClientDevice);
        ClientDevice = ClientDevice with
        {
            IpAddress = ip,
            Connected = connected,
            EapMethod = eapMethod,
            AuthenticationMethod = authenticationMethod
        };
        _log.Information("Initializing ethernet network parameters. IP: {ip}, Connected: {connected}, EAP: {eapMethod}, Authentication: {authenticationMethod}",
            ip, connected, eapMethod, authenticationMethod);
    }

    /// <summary>
    /// Leaves LastConnectedClientDevice, IsRoomCodeUsed, network, proxy and time-zone settings,
    /// NumberOfRooms and required firmware versions untouched.
    /// </summary>
    public void ResetState()
    {
        ClientDevice = null;
        RoomName = null;
        SelectedOrganization = null;
        _detectedOrganization = null;
        _tokenProvider.Token = null;
    }

    public void EthernetEnabled()
    {
        // With no attached device, this and the other network-event methods below do nothing and
        // send no message.
        if (ClientDevice is null)
        {
            return;
        }

        ClientDevice = ClientDevice with { EthernetEnabled = true };
        Send(new NetworkConnectionStatusChangedMessage(ClientDevice.Connected));
    }

    public void ChangeSelectedNetworkInterface(NetworkInterface networkInterface)
    {
        if (ClientDevice is null)
        {
            return;
        }

        ClientDevice = ClientDevice with { NetworkInterface = networkInterface };
    }

    public void EthernetDisabled()
    {
        if (ClientDevice is null)
        {
            return;
        }

        // Disabling resets every connection field to its idle value: "None" for both methods and
        // the initial IP from Constants.
        ClientDevice = ClientDevice with
        {
            EthernetEnabled = false,
            Connected = false,
            AuthenticationMethod = "None",
            IpAddress = Constants.InitialIpAddress,
            EapMethod = "None"
        };
        Send(new NetworkConnectionStatusChangedMessage(ClientDevice.Connected));
    }

    public void IpChanged(string ipAddress, string eapMethod)
    {
        if (ClientDevice is null)
        {
            return;
        }

        ClientDevice = ClientDevice with
        {
            IpAddress = ipAddress,
            EapMethod = eapMethod
        };
        Send(new NetworkConnectionStatusChangedMessage(ClientDevice.Connected));
    }

    public void DeviceEthernetConnected(string authenticationMethod)
    {
        if (ClientDevice is null)
        {
            return;
        }

        ClientDevice = ClientDevice with
        {
            Connected = true,
            AuthenticationMethod = authenticationMethod
        };
        Send(new NetworkConnectionStatusChangedMessage(ClientDevice.Connected));
    }

    public void DeviceEthernetDisconnected()
    {
        if (ClientDevice is null)
        {
            return;
        }

        ClientDevice = ClientDevice with
        {
            Connected = false,
            AuthenticationMethod = "None"
        };
        Send(new NetworkConnectionStatusChangedMessage(ClientDevice.Connected));
    }

    public void FirmwareUpdateProgressChanged(int percentage)
    {
        // A 0 percent report is dropped, so the first message carries a non-zero value.
        if (percentage is 0)
        {
            return;
        }
        Send(new DeviceFirmwareUpdateStateChangedMessage(percentage));
    }

    public void FirmwareUpdateFinished(OutputWithExitCode output)
    {
        ArgumentNullException.ThrowIfNull(output);
        // The classifier's action runs for every exit code; only exit codes it classes as errors
        // are also logged.
        var descriptionAndAction = _exitCodeClassifier.GetDescriptionAndMessage(output.ExitCode);
        if (_exitCodeClassifier.IsErrorExitCode(output.ExitCode))
        {
            _log.Error("Firmware update failed. exitCode: {exitCode}, exitCodeDescription: {exitCodeDescription}", output.ExitCode, descriptionAndAction.Description);
        }
        descriptionAndAction.Action();
    }

    public void FirmwareUpdateFailed()
    {
        // No exit code is known here, so Unknown is sent.
        Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.Unknown));
    }

    public void ExceptionRaised(Exception exception)
    {
        _log.Error(exception, "Exception raised");
        // Sent on the calling thread, not through Send's dispatcher hop.
        WeakReferenceMessenger.Default.Send(new ExceptionRaisedMessage());
    }

    public void ExceptionRaised(string errorMessage)
    {
        _log.Error("{errorMessage}", errorMessage);
        WeakReferenceMessenger.Default.Send(new ExceptionRaisedMessage());
    }

    public void OrganizationConnected()
    {
        // Assigned even when null, which clears the selection. The proxy is kept only when both
        // the organization and proxy exist and their tenant ids compare equal; for example, a
        // proxy saved for tenant A is dropped when the organization has tenant B. A proxy with a
        // null TenantId throws.
        SelectedOrganization = _detectedOrganization;
        if (_detectedOrganization is not null && ProxyDetails is not null)
        {
            ArgumentNullException.ThrowIfNull(ProxyDetails.TenantId);
            if (ProxyDetails.TenantId.CompareTo(_detectedOrganization.TenantId) != 0)
            {
                ProxyDetails = null;
            }
        }
        else
        {
            ProxyDetails = null;
        }
    }

    public void RoomCompleted()
    {
        // ResetState leaves this count alone, so it keeps counting across sessions.
        NumberOfRooms++;
    }

    public void SaveProxy(ProxyDetails proxyDetails)
    {
        ProxyDetails = proxyDetails;
        _log.Information("Proxy details saved in AppState.");
    }

    public void UpdateClientDeviceDateTime(DateTime time)
    {
        if (ClientDevice is null)
        {
            return;
        }

        ClientDevice = ClientDevice with { LastDateTime = time };
    }

    public void UpdateTimeZone(CustomTimeZoneInfo customTimeZoneInfo)
    {
        if (ClientDevice is null)
        {
            return;
        }
        ClientDevice = ClientDevice with { TimeZone = customTimeZoneInfo };
    }

    public void UpdateClientDeviceNewFirmwareVersion(System.Version version)
    {
        ArgumentNullException.ThrowIfNull(version);
        if (ClientDevice == null)
        {
            return;
        }
        // Only the version string is kept, via Version.ToString.
        var firmware = new Firmware
        {
            Version = version.ToString()
        };
        ClientDevice = ClientDevice with
        {
            NewFirmware = firmware
        };
    }

    public void WifiConnectablesUpdated()
    {
        if (ClientDevice == null)
        {
            return;
        }
        // Sent only while a device is attached, and directly on the calling thread.
        WeakReferenceMessenger.Default.Send(new WifiNetworksUpdatedMessage());
    }

    public void Send<T>(T message) where T : class
    {
        // Invoke blocks the caller until recipients finish on the UI thread; with no Application
        // the message is silently not sent.
        Application.Current?.Dispatcher.Invoke(() => 
            WeakReferenceMessenger.Default.Send(message));
    }
        
    private void LogUnhandledException(Exception e, string unhandledExceptionType, bool isTerminating)
    {
        // Only this exact type is skipped, with no log; subclasses still go through.
        if (e.GetType() == typeof(DeviceDisconnectedException))
        {
            return;
        }

        // A recipient replying to this request counts as the error being handled; with no reply,
        // or when terminating, the app shuts down.
        var responses =
            WeakReferenceMessenger.Default.Send(new ExceptionRaisedMessage());

        if (responses.HasReceivedResponse && !isTerminating)
        {
            _log.Warning(e, "[{unhandledExceptionType}] An unhandled exception has been handled. Application will not exit", unhandledExceptionType);
            return;
        }

        _log.Error(e, "[{unhandledExceptionType}] An unhandled exception has reached top level exception handler. Application will now exit", unhandledExceptionType);
        // Application.Current is assumed present here; Shutdown runs on its dispatcher, as this
        // may be called on another thread.
        Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
    }
}
