/*
 * Connects the device SDK to the app state. The SDK is created on the first read of Api.
 * Initialize hooks the attach and detach events and replays the devices already present. For each
 * supported device, its details are read once into the app state, and then its network-interface
 * events and agent status are subscribed. Subscriptions live in one dictionary, locked on every
 * access here. Keys are serial number, a space, then a purpose, so a detach removes them by prefix
 * and Dispose removes all of them with the empty prefix. Errors in observed streams are logged and
 * end that stream.
 */
using System.Reactive.Linq;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using Fenlario.NET.Sdk.Properties;
using NetworkInterface = CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums.NetworkInterface;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

/// <summary>
/// Starts the device SDK and keeps the app state in step with the supported devices attached: their
/// details, network events, Wi-Fi scans and agent status. A device's subscriptions are kept under
/// keys that start with its serial number and end when it is detached or this service is disposed.
/// </summary>
[RegisterAsGlobalSingleton]
public sealed class SdkService : ISdkService, ISdkApiProvider
{
    /// <summary>
    /// Deferred, so constructing the service does not start the SDK; the SDK is built from the app
    /// id, name and partner key in the settings.
    /// </summary>
    private readonly Lazy<IApi> _api;
    private readonly IAppState _appState;
    private readonly IEnumerable<IAgentStatusHandler> _agentStatusHandlers;
    private readonly IProvisioningGoogleAnalyticsFacade _analytics;
    private readonly ILog _log;
    private readonly SdkDeviceManipulator _sdkDeviceManipulator;
    /// <summary>
    /// Keys look like "ABC123 network events"; the dictionary itself is the lock object.
    /// </summary>
    private readonly Dictionary<string, IDisposable> _subscriptions = new();

    public SdkService(
        IAppState appState, IEnumerable<IAgentStatusHandler> agentStatusHandlers, IProvisioningAppClientSettings settings,
        IProvisioningGoogleAnalyticsFacade analytics, ILog log)
    {
        _api = new Lazy<IApi>(() => Fenlario.NET.Sdk.Core.Api.Create(new Config(settings.SdkConfigAppId, settings.SdkConfigAppName, settings.SdkConfigPartnerKey)));
        _appState = appState;
        _agentStatusHandlers = agentStatusHandlers;
        _analytics = analytics;
        _log = log;
        // The manipulator reaches the SDK through this service, so it is made here rather than
        // injected.
        _sdkDeviceManipulator = new SdkDeviceManipulator(this, settings, log);
    }

    /// <summary>
    /// The first read, from this class or the manipulator, creates the SDK; Lazy's default mode
    /// creates it once even when first reads run concurrently.
    /// </summary>
    public IApi Api => _api.Value;

    /// <summary>
    /// Devices attached before the start raise no event, so they are taken from CurrentDevices.
    /// </summary>
    public async Task Initialize()
    {
        // The handlers are attached before CurrentDevices is read, so a device attached in between
        // is not missed.
        Api.DeviceAttached += OnDeviceAttached;
        Api.DeviceDetached += OnDeviceDetached;

        foreach (IDevice device in Api.CurrentDevices)
        {
            // Devices are awaited one by one, so a failure here reaches the caller of Initialize
            // and the remaining devices are not handled.
            await DeviceAttached(device);
        }
    }

    /// <summary>
    /// Each network found goes into the device's networks, merged with what earlier scan entries
    /// told of it.
    /// </summary>
    public Task<IDisposable> ScanWifi(string serialNumber)
    {
        IDevice device = _sdkDeviceManipulator.GetDeviceBySerialNumber(serialNumber);
        // With the key "ABC123 Wi-Fi scan", a later Unsubscribe with the prefix "ABC123 " also
        // ends the scan.
        var key = $"{serialNumber} Wi-Fi scan";

        lock (_subscriptions)
        {
            // A failing scan is logged and completes the stream instead of raising an error to
            // WifiNetworkFound.
            LogErrors(_sdkDeviceManipulator.GetWiFiConnector(device).ScanForWiFiNetworks(TimeSpan.FromMilliseconds(Constants.WifiScanTimeInMiliseconds)), key)
                .Subscribe(WifiNetworkFound, _subscriptions, key);

            // This is read inside the lock so a concurrent detach cannot remove the entry first;
            // disposing the returned subscription stops the scan.
            return Task.FromResult(_subscriptions[key]);
        }
    }

    public void Dispose()
    {
        // Reading Api here would create the SDK just to remove handlers, so they are removed only
        // if the SDK was created.
        if (_api.IsValueCreated)
        {
            Api.DeviceAttached -= OnDeviceAttached;
            Api.DeviceDetached -= OnDeviceDetached;
        }

        // Every key starts with the empty string, so this disposes all remaining subscriptions.
        Unsubscribe(string.Empty);
    }

    /// <summary>
    /// Runs unobserved: a failure surfaces as an unobserved task exception, which the app state
    /// escalates when the device connection failed.
    /// </summary>
    private void OnDeviceAttached(object? sender, IDevice device) => _ = DeviceAttached(device);

    private void OnDeviceDetached(object? sender, IDevice device)
    {
        // Unsupported devices were never subscribed or reported on attach, so their detach is
        // ignored as well.
        if (!Constants.SupportedProducts.Contains(device.ProductId))
        {
            return;
        }

        // The trailing space keeps a detach of serial ABC1 from also ending the subscriptions of
        // ABC12.
        Unsubscribe($"{device.SerialNumber} ");
        _appState.DeviceDetached(new ClientDetachedDevice(device.Name, string.Empty, device.ProductId, device.SerialNumber));
        TaskHelper.RunAndForget(() => _analytics.TrackPanacastDisconnected(device.SerialNumber));
    }

    private async Task DeviceAttached(IDevice device)
    {
        if (!Constants.SupportedProducts.Contains(device.ProductId))
        {
            _log.Information("Unsupported device {DeviceName} (SN: {DeviceSerialNumber}, PID: {DeviceProductId}) ignored.", device.Name, device.SerialNumber, device.ProductId);
            return;
        }

        // The details are read one after another; if any read fails, the method ends before the
        // app state hears of the device and before anything is subscribed.
        var ianaTimeZone = await _sdkDeviceManipulator.GetTimeZone(device);
        // An IANA id such as Europe/Copenhagen gives the TimeZoneInfo whose display name, place
        // and offset at the device's last date and time go into the custom time zone.
        var timeZone = TimeZoneInfoExtension.FromIanaId(ianaTimeZone);
        var lastDateTime = await _sdkDeviceManipulator.GetLastDateTime(device);
        EthernetParameters ethernet = await _sdkDeviceManipulator.GetEthernetParameters(device.SerialNumber);

        _appState.DeviceAttached(new ClientDevice(device.Name, string.Empty, device.ProductId,
            await _sdkDeviceManipulator.GetFirmwareVersion(device),
            await _sdkDeviceManipulator.GetVariant(device),
            device.SerialNumber, Constants.EapMethodNone, Constants.AuthenticationMethodNone,
            new CustomTimeZoneInfo(lastDateTime, timeZone.DisplayName, timeZone.ToPlace(), timeZone.ToOffset(lastDateTime), ianaTimeZone),
            lastDateTime,
            await _sdkDeviceManipulator.GetNtpServer(device),
            EthernetEnabled: await _sdkDeviceManipulator.GetConfig(device).Ethernet.IsEnabled()));
        _appState.InitializeNetworkParameters(ethernet.IpAddress!, ethernet.Connected, ethernet.Eap, ethernet.AuthenticationMethod!);
        TaskHelper.RunAndForget(() => _analytics.TrackPanacastConnected(device.SerialNumber));

        INetworkStatus networkStatus = _sdkDeviceManipulator.GetNetworkStatus(device);
        // Both objects are fetched before the lock, because C# allows no await inside a lock
        // block.
        IProperty agentStatus = await _sdkDeviceManipulator.GetTorsaLiaStatus(device);

        lock (_subscriptions)
        {
            // One event at a time, in the order the device sent them.
            networkStatus.Ethernet.GetNetworkInterfaceEvents()
                .Merge(networkStatus.WiFi.GetNetworkInterfaceEvents())
                .Select(networkEvent => LogErrors(Observable.FromAsync(() => NetworkEventReceived(device, networkStatus, networkEvent)), $"{device.SerialNumber} {networkEvent.Event}"))
                .Concat()
                .Subscribe(_subscriptions, $"{device.SerialNumber} network events");
            // Each status change goes to AgentStatusReceived under "ABC123 agent status", so
            // detaching that device ends it.
            agentStatus.Changes.Subscribe(AgentStatusReceived, _subscriptions, $"{device.SerialNumber} agent status");
        }
    }

    /// <summary>
    /// The app state keeps one connection: Wi-Fi and Ethernet both report through its Ethernet-named
    /// members, and the interface that connected last is the selected one. When one interface
    /// disconnects while the other is still connected, the other becomes the selected one.
    /// </summary>
    private async Task NetworkEventReceived(IDevice device, INetworkStatus networkStatus, NetworkInterfaceEvent networkEvent)
    {
        // Any interface other than Wi-Fi is treated as Ethernet below.
        var wiFi = networkEvent.NetworkInterface == Fenlario.NET.Sdk.Networking.NetworkInterface.WiFi;

        switch (networkEvent.Event)
        {
            // Wi-Fi enable and disable events match no case and are dropped; only Ethernet changes
            // the app state's enabled flag.
            case NetworkEvent.InterfaceEnabled when !wiFi:
                _appState.EthernetEnabled();
                break;
            case NetworkEvent.InterfaceDisabled when !wiFi:
                _appState.EthernetDisabled();
                break;
            case NetworkEvent.Connected:
                await Connected(device, wiFi);
                break;
            // Example: Wi-Fi disconnects while Ethernet is still connected, so Ethernet is
            // reported as connected and selected, and its IP details are loaded. This case is
            // tested before the plain Disconnected case below.
            case NetworkEvent.Disconnected when await (wiFi ? networkStatus.Ethernet.IsConnected() : networkStatus.WiFi.IsConnected()):
                await Connected(device, !wiFi);
                await IpChanged(networkStatus, !wiFi);
                break;
            // This is reached only when the other interface is not connected either.
            case NetworkEvent.Disconnected:
                _appState.DeviceEthernetDisconnected();
                break;
            // An obtained address and a revoked address both refresh the IP from the interface
            // that raised the event.
            case NetworkEvent.IpAddressObtained or NetworkEvent.IpAddressRevoked:
                await IpChanged(networkStatus, wiFi);
                break;
        }
    }

    private async Task Connected(IDevice device, bool wiFi)
    {
        var configuration = _sdkDeviceManipulator.GetConfig(device);
        // The authentication method is read before anything changes, so a failing read leaves the
        // selection and the connection state as they were.
        var authenticationMethod = await (wiFi ? configuration.WiFi : configuration.Ethernet).AuthenticationMethod.Read();
        _appState.ChangeSelectedNetworkInterface(wiFi ? NetworkInterface.WiFi : NetworkInterface.Ethernet);
        _appState.DeviceEthernetConnected(authenticationMethod.ToString());
    }

    private async Task IpChanged(INetworkStatus networkStatus, bool wiFi)
    {
        // When GetInfo gives null, the app state gets the initial IP address and the EAP method
        // None.
        NetworkInfo? info = wiFi ? await networkStatus.WiFi.GetInfo() : await networkStatus.Ethernet.GetInfo();
        _appState.IpChanged(info?.IpAddress.ToString() ?? Constants.InitialIpAddress, (info?.EapMethod ?? EapMethod.None).ToString());
    }

    private void WifiNetworkFound(IWiFiScanEntry entry)
    {
        // Scan entries that arrive while the app state has no client device are dropped.
        if (_appState.ClientDevice is not { } device)
        {
            return;
        }

        var networks = device.WifiNetworks ?? new Dictionary<string, WifiNetworkProperties>();
        networks.TryGetValue(entry.NetworkName, out var known);
        // Example: an earlier entry saw quality 40 on one band and this entry 70 on another, so
        // the result keeps 70 and both bands; protocols are merged the same way, without
        // duplicates.
        networks[entry.NetworkName] = new WifiNetworkProperties(
            Math.Max(known?.MaxSignalQuality ?? 0, entry.AccessPoints.Max(accessPoint => accessPoint.SignalQuality)),
            (known?.Protocols ?? []).Concat(entry.AccessPoints.SelectMany(accessPoint => accessPoint.SupportedProtocols)).Distinct().ToList(),
            (known?.FrequencyBands ?? []).Concat(entry.AccessPoints.Select(accessPoint => accessPoint.FrequencyBand)).Distinct().ToList());

        // An existing dictionary was changed in place above; a new one has to be put on a copy of
        // the device record.
        if (device.WifiNetworks is null)
        {
            _appState.ClientDevice = device with { WifiNetworks = networks };
        }

        // This is raised after every entry, whether the network was new or merged.
        _appState.WifiConnectablesUpdated();
    }

    /// <summary>
    /// Each status code goes to the handlers that take it.
    /// </summary>
    private void AgentStatusReceived(PropertyValue value)
    {
        // The casts and null-forgiving reads take the status as an object holding both a code and
        // a message; the code is narrowed to a byte, so 300 becomes 44.
        var status = (ObjectPropertyValue)value;
        status.TryGetProperty(SdkConstants.StatusCode, out PropertyValue? statusCode);
        status.TryGetProperty(SdkConstants.StatusMessage, out PropertyValue? statusMessage);
        var code = (byte)statusCode!.AsInteger();
        var message = statusMessage!.AsString();

        _log.Information("Agent status {StatusCode} received: {StatusMessage}", code, message);
        // Every handler whose CanHandle accepts the code gets the message, so none, one or several
        // handlers may run, in the order they were injected.
        foreach (var handler in _agentStatusHandlers.Where(handler => handler.CanHandle(code)))
        {
            handler.Handle(message);
        }
    }

    /// <summary>
    /// Any exception becomes a warning naming what failed, and the stream then completes empty, so
    /// the subscriber never sees the error.
    /// </summary>
    private IObservable<T> LogErrors<T>(IObservable<T> source, string what) =>
        source.Catch<T, Exception>(exception =>
        {
            _log.Warning(exception, "{What} failed", what);
            return Observable.Empty<T>();
        });

    private void Unsubscribe(string keyPrefix)
    {
        lock (_subscriptions)
        {
            // The matching keys are copied to a list first, because removing entries while
            // enumerating the dictionary's keys would throw.
            foreach (var key in _subscriptions.Keys.Where(key => key.StartsWith(keyPrefix, StringComparison.Ordinal)).ToList())
            {
                _subscriptions.Remove(key, out var subscription);
                // The value is present because the key was taken from the dictionary under the
                // same lock.
                subscription!.Dispose();
            }
        }
    }
}
