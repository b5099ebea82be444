/*
 * Reads and changes settings on devices picked by serial number from the SDK's current device
 * list, using networking, file and property modules that are each built once, on first use, over
 * the same SDK API. Property work always runs through a fresh property factory: reads create the
 * single requested property and call Get, and writes set it in a transaction that is then
 * committed. Network work creates a new network configuration or status object on each call.
 * Several network changes disable an interface, apply the change and enable it again. Two settings
 * flags change the flow: one skips all Wi-Fi handling and one skips deleting the old configuration
 * file.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

using alroZa.Core.IoC;
using alroZa.Core.Logging;

using Contracts;

using DeviceModels.Contracts.Devices;

using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceModeling;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.Networking;
using Fenlario.NET.Sdk.Networking.Configuration;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;
using Fenlario.NET.Sdk.Networking.Configuration.Ntp;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using Fenlario.NET.Sdk.Properties;

using Microsoft.Extensions.Configuration;

using Settings;

using Common.Models;

using Contracts.Services;

using ProvisioningAppShared.Library.Client;

[RegisterAsGlobalSingleton]
public sealed class SdkDeviceManipulator : ISdkDeviceManipulator
{
    /// <summary>
    /// Lazy&lt;T&gt; defers building each module until its first Value access and, in its default
    /// mode, builds it only once even under concurrent access, so every method shares one instance
    /// per module.
    /// </summary>
    private readonly Lazy<NetworkingModule> _lazyNetworkingModule;

    private readonly Lazy<FilesModule> _lazyFilesModule;

    private readonly Lazy<PropertyModule> _lazyPropertyModule;

    private readonly ISdkApiProvider _sdkApiProvider;

    private readonly IProvisioningAppClientSettings _settings;

    private readonly ILog _log;

    /// <summary>
    /// Both properties build a new value on every access rather than caching one.
    /// </summary>
    private BooleanPropertyValue TorsaLiaRemoteManagementEnabled => new(true);
    private BooleanPropertyValue TorsaLiaRemoteManagementDisabled => new(false);

    public SdkDeviceManipulator(
        ISdkApiProvider sdkApiProvider, IProvisioningAppClientSettings settings,
        ILog log)
    {
        _sdkApiProvider = sdkApiProvider;
        _settings = settings;
        _lazyNetworkingModule = new Lazy<NetworkingModule>(() => new NetworkingModule(_sdkApiProvider.Api));
        _lazyFilesModule = new Lazy<FilesModule>(() => new FilesModule(_sdkApiProvider.Api));
        _lazyPropertyModule = new Lazy<PropertyModule>(() => new PropertyModule(_sdkApiProvider.Api));
        _log = log;
    }

    /// <summary>
    /// Picks one interface: Ethernet when Wi-Fi handling is skipped, otherwise Wi-Fi if it is
    /// enabled and Ethernet if not. The proxy is deleted while that interface is disabled. The
    /// re-enable step runs only if Delete completes without throwing.
    /// </summary>
    public async Task DeleteProxyConfiguration(string serialNumber)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        INetworkInterfaceConfiguration networkInterface;

        if (_settings.SkipWifiConfiguration)
        {
            networkInterface = networkConfiguration.Ethernet;
        }
        else
        {
            networkInterface = await networkConfiguration.WiFi.IsEnabled() ? networkConfiguration.WiFi : networkConfiguration.Ethernet;
        }

        await networkInterface.SetEnabled(false);

        await networkConfiguration.Proxy.Delete();

        await networkInterface.SetEnabled(true);
    }

    public async Task InstallTorsaLiaConfiguration(string serialNumber) => await SetProperty(serialNumber, "torsaLiaConfigFile", "install");

    /// <summary>
    /// The configuration is serialized with default JsonSerializer options, so property names keep
    /// their declared casing. The file is written as UTF-8 bytes with no byte order mark.
    /// </summary>
    public async Task UploadConfiguration(NewportBridgeConfiguration configuration, string serialNumber)
    {
        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        IFileExplorer filesExplorer = _lazyFilesModule.Value.CreateFileExplorer(sdkDevice);

        string data = JsonSerializer.Serialize(configuration);

        // Any existing torsalia.json is removed before writing, unless the settings skip this
        // step. In that case WriteFile receives an existing file.
        if (!_settings.SkipFenlarioConfigurationDeleteStep)
        {
            if (await filesExplorer.Exists("torsalia.json"))
            {
                await filesExplorer.DeleteFile("torsalia.json");
            }
        }
        await filesExplorer.WriteFile("torsalia.json", Encoding.UTF8.GetBytes(data));
    }

    public async Task SetDeviceName(string serialNumber, string newName) => await SetProperty(serialNumber, "deviceName", newName);

    public async Task StartNewportAgent(string serialNumber) =>
        await SetProperty(serialNumber, "torsaLiaRemoteManagementEnabled", TorsaLiaRemoteManagementEnabled);

    public async Task StopNewportAgent(string serialNumber) =>
        await SetProperty(serialNumber, "torsaLiaRemoteManagementEnabled", TorsaLiaRemoteManagementDisabled);

    public async Task SetTimeZone(string serialNumber, string timeZone) => await SetProperty(serialNumber, "timezone", timeZone);

    /// <summary>
    /// The version string is whatever the property value's ToString returns; no parsing or
    /// validation is done.
    /// </summary>
    public async Task<Firmware> GetFirmwareVersion(IDevice device)
    {
        PropertyValue firmwareProperty = await GetProperty(device, "firmwareVersion");

        return new Firmware {Version = firmwareProperty.ToString()};
    }

    /// <summary>
    /// A property factory is created on each call and asked for only the one key. The dictionary
    /// indexer throws KeyNotFoundException if the factory's result does not contain that key.
    /// </summary>
    public async Task<PropertyValue> GetProperty(IDevice device, string propertyKey)
    {
        IPropertyFactory propertyFactory = await _lazyPropertyModule.Value.CreatePropertyFactory();

        IReadOnlyDictionary<string, IProperty> propertyMap = await propertyFactory.CreateProperties(device, new[] { propertyKey });

        IProperty property = propertyMap[propertyKey];
        return await property.Get();
    }

    /// <summary>
    /// Only GNP model parameters are handled: for any other parameter type the as-cast yields null,
    /// and reading Variant then throws a NullReferenceException.
    /// </summary>
    public async Task<string> GetVariant(IDevice device)
    {
        DeviceModelParameters parameters = await new DeviceModelParametersProvider().GetDeviceModelParameters(device);

        var gnpParameters = parameters as GnpDeviceModelParameters;

        return gnpParameters.Variant.HexForm;
    }

    public async Task<string> GetTimeZone(IDevice device)
    {
        PropertyValue timeZonePropertyValue = await GetProperty(device, "timezone");

        return timeZonePropertyValue.AsString();
    }

    /// <summary>
    /// The device stores a two-digit year and an English month name. For example, year 24, month
    /// "march", dayOfMonth 5, hours 13, minutes 7, seconds 9 gives 2024-03-05 13:07:09, marked UTC.
    /// The TryGetProperty results are not checked, so the value is expected to hold all six fields.
    /// </summary>
    public async Task<DateTime> GetLastDateTime(IDevice device)
    {
        var dateTimeProperty = (ObjectPropertyValue)await GetProperty(device, "dateTime");

        dateTimeProperty.TryGetProperty("year", out PropertyValue yearValue);
        dateTimeProperty.TryGetProperty("month", out PropertyValue monthValue);
        dateTimeProperty.TryGetProperty("dayOfMonth", out PropertyValue dayOfMonthValue);
        dateTimeProperty.TryGetProperty("hours", out PropertyValue hoursValue);
        dateTimeProperty.TryGetProperty("minutes", out PropertyValue minutesValue);
        dateTimeProperty.TryGetProperty("seconds", out PropertyValue secondsValue);

        // Adding 2000 reverses the Year % 100 that SetDateTime writes, so only years 2000 to 2099
        // round-trip.
        var year = yearValue.AsInteger() + 2000;
        var month = DateTime.ParseExact(monthValue.ToString(), "MMMM", CultureInfo.InvariantCulture).Month;
        var dayOfMonth = dayOfMonthValue.AsInteger();
        var hours = hoursValue.AsInteger();
        var minutes = minutesValue.AsInteger();
        var seconds = secondsValue.AsInteger();

        return new DateTime(year, month, dayOfMonth, hours, minutes, seconds, DateTimeKind.Utc);
    }

    /// <summary>
    /// Waits 200 ms, then reads the Ethernet status and configuration. Without network info, the IP
    /// falls back to Constants.InitialIpAddress and the EAP method to the name of EapMethod.None.
    /// The connection flag is read separately, so it does not depend on network info being present.
    /// </summary>
    public async Task<EthernetParameters> GetEthernetParameters(string serialNumber)
    {
        ArgumentNullException.ThrowIfNull(_lazyNetworkingModule.Value);

        await Task.Delay(200);

        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        INetworkStatus networkStatus = GetNetworkStatus(sdkDevice);

        NetworkInfo? networkInfo = await networkStatus.Ethernet.GetInfo();

        var ipAddress = networkInfo?.IpAddress.ToString() ?? Constants.InitialIpAddress;

        var connected = await networkStatus.Ethernet.IsConnected();

        var eapMethod = networkInfo?.EapMethod.ToString() ?? EapMethod.None.ToString();

        // The authentication method is read from the network configuration rather than from the
        // status object used above.
        var authMethod = await GetEthernetAuthenticationMethod(sdkDevice);

        return new EthernetParameters(ipAddress, connected, eapMethod, authMethod);
    }

    /// <summary>
    /// Each interface is written only when its current state differs from the target. Ethernet is
    /// always brought up, and Wi-Fi is turned off only when Wi-Fi handling is not skipped.
    /// </summary>
    public async Task EnsureEthernetIsEnabled(string serialNumber)
    {
        INetworkConfiguration networkConfiguration = _lazyNetworkingModule.Value.CreateConfiguration(GetDeviceBySerialNumber(serialNumber));
        if (!await networkConfiguration.Ethernet.IsEnabled())
        {
            await networkConfiguration.Ethernet.SetEnabled(true);
        }

        if (_settings.SkipWifiConfiguration)
        {
            return;
        }

        if (await networkConfiguration.WiFi.IsEnabled())
        {
            await networkConfiguration.WiFi.SetEnabled(false);
        }
    }

    /// <summary>
    /// Unlike EnsureEthernetIsEnabled, this sets Ethernet enabled without reading its state first
    /// and never touches Wi-Fi.
    /// </summary>
    public async Task EnableEthernet(string serialNumber)
    {
        ArgumentNullException.ThrowIfNull(_lazyNetworkingModule.Value);

        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);
        INetworkConfiguration networkConfiguration = _lazyNetworkingModule.Value.CreateConfiguration(sdkDevice);

        await networkConfiguration.Ethernet.SetEnabled(true);
    }

    /// <summary>
    /// The five-second wait happens only when Wi-Fi was actually switched on. If it was already
    /// enabled, the method returns at once.
    /// </summary>
    public async Task EnableWifi(string serialNumber)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        if (!await networkConfiguration.WiFi.IsEnabled())
        {
            await networkConfiguration.WiFi.SetEnabled(true);

            await Task.Delay(5000);
        }
    }

    /// <summary>
    /// Ethernet is disabled while the credentials are applied and enabled again afterwards. If
    /// authentication throws, the final enable step does not run.
    /// </summary>
    public async Task SetEthernetWithCredentials(string serialNumber, string user, string password)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        await networkConfiguration.Ethernet.SetEnabled(false);

        await networkConfiguration.Ethernet.AuthenticateWithCredentials(user, password, true);

        await networkConfiguration.Ethernet.SetEnabled(true);
    }

    /// <summary>
    /// Unlike DeleteProxyConfiguration, this always toggles Ethernet, even when Wi-Fi is the
    /// enabled interface.
    /// </summary>
    public async Task UpdateProxyConfiguration(string serialNumber, Uri uri)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        IProxy proxy = networkConfiguration.Proxy;

        await networkConfiguration.Ethernet.SetEnabled(false);

        await proxy.Update(uri);

        await networkConfiguration.Ethernet.SetEnabled(true);
    }

    public async Task SetNtpServer(string serialNumber, string ntpServer)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        var server = new NtpServerName(NtpServerType.NtpServer, ntpServer);

        // Only the first NTP server slot is overwritten, as a plain NTP server host name. NTP is
        // enabled only after the name is stored.
        await networkConfiguration.Ntp.Servers[0].Name.Update(server);

        await networkConfiguration.Ntp.SetEnabled(true);
    }

    /// <summary>
    /// The dateTime property object is created through the factory only to read its name.
    /// SetProperty then builds it again and writes the value in a transaction.
    /// </summary>
    public async Task SetDateTime(string serialNumber, DateTime dateTime)
    {
        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        IPropertyFactory propertyFactory = await _lazyPropertyModule.Value.CreatePropertyFactory();

        IReadOnlyDictionary<string, IProperty> properties = await propertyFactory.CreateProperties(sdkDevice, new[] { "dateTime" });

        IProperty dateTimeProperty = properties.First().Value;

        // Worked example: 2024-03-05 13:07:09 is written as seconds 9, minutes 7, hours 13,
        // dayOfWeek "tuesday", dayOfMonth 5, month "march", year 24. Day and month names use
        // invariant-culture English and are lowercased.
        var objectPropertyValue = new ObjectPropertyValue(new Dictionary<string, PropertyValue>
        {
            { "seconds", dateTime.Second },
            { "minutes", dateTime.Minute },
            { "hours", dateTime.Hour },
            { "dayOfWeek", dateTime.ToString("dddd", CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture) },
            { "dayOfMonth", dateTime.Day },
            { "month", dateTime.ToString("MMMM", CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture) },
            { "year", (dateTime.Year % 100) },
        });

        await SetProperty(sdkDevice, dateTimeProperty.Name, objectPropertyValue);
    }

    /// <summary>
    /// Uses the first device whose serial number matches exactly with an ordinal, case-sensitive
    /// comparison. First throws InvalidOperationException when no current device matches, which
    /// every serial-number-based method here inherits.
    /// </summary>
    public IDevice GetDeviceBySerialNumber(string serialNumber) =>
        _sdkApiProvider.Api.CurrentDevices.First(sdkDevice => sdkDevice.SerialNumber == serialNumber);

    /// <summary>
    /// Reads the configured Ethernet authentication method and returns its string form.
    /// </summary>
    public async Task<string?> GetEthernetAuthenticationMethod(IDevice device) =>
        (await _lazyNetworkingModule.Value.CreateConfiguration(device).Ethernet.AuthenticationMethod.Read()).ToString();

    public INetworkConfiguration GetConfig(IDevice device) => _lazyNetworkingModule.Value.CreateConfiguration(device);

    /// <summary>
    /// Returns the Proxy object's hash code as an invariant-culture string from a newly created
    /// configuration.
    /// </summary>
    public string GetProxyHashCode(IDevice device) => _lazyNetworkingModule.Value.CreateConfiguration(device).Proxy.GetHashCode().ToString(CultureInfo.InvariantCulture);

    public INetworkStatus GetNetworkStatus(IDevice device) => _lazyNetworkingModule.Value.CreateStatus(device);

    /// <summary>
    /// Returns the property object itself, not its value, so the caller decides when to call Get.
    /// </summary>
    public async Task<IProperty> GetTorsaLiaStatus(IDevice device)
    {
        IPropertyFactory propertyFactory = await _lazyPropertyModule.Value.CreatePropertyFactory();

        IReadOnlyDictionary<string, IProperty> propertyMap = await propertyFactory.CreateProperties(device, new[] { "torsaLiaStatus" });

        return propertyMap["torsaLiaStatus"];
    }

    /// <summary>
    /// Reads only the first NTP server slot. A null read result gives an empty string, and any
    /// exception is logged as a warning with the device's identity and also gives an empty string.
    /// Callers therefore cannot tell "no server" from "read failed".
    /// </summary>
    public async Task<string> GetNtpServer(IDevice device)
    {
        ArgumentNullException.ThrowIfNull(device);

        string serverName;
        INetworkConfiguration config = _lazyNetworkingModule.Value.CreateConfiguration(device);

        try
        {
            serverName = (await config.Ntp.Servers[0].Name.Read())?.HostName ?? string.Empty;
        }
        catch
        {
            _log.Warning("Reading ntp servers failed for {DeviceName} (SN: {DeviceSerialNumber}, PID: {DeviceProductId} VID: {DeviceVendorId})",
                device.Name, device.SerialNumber, device.ProductId, device.VendorId);
            serverName = string.Empty;
        }

        return serverName;
    }

    public IWiFiConnector GetWiFiConnector(IDevice device) => _lazyNetworkingModule.Value.CreateWiFiConnector(device);

    public async Task ConnectToWiFiWithPasswordOrCredentials(string serialNumber, string networkName, WiFiAccessProtocol protocol, bool isFastTransition, string password,
        string? username = null)
    {
        // WPA and WPA2 personal connect with a password alone. WPA and WPA2 enterprise use username
        // and password credentials, with a null username sent as empty. Every other protocol throws.
        if (protocol is WiFiAccessProtocol.WpaPersonal or WiFiAccessProtocol.Wpa2Personal)
        {
            await ConnectToWiFiWithPassword(serialNumber, networkName, protocol, isFastTransition, password);
        }
        else if (protocol is WiFiAccessProtocol.WpaEnterprise or WiFiAccessProtocol.Wpa2Enterprise)
        {
            await ConnectToWiFiWithCredentials(serialNumber, networkName, protocol, isFastTransition, username ?? string.Empty, password);
        }
        else
        {
            throw new InvalidOperationException($"Unsupported access protocol ({protocol})");
        }
    }

    /// <summary>
    /// Starts a certificate application on the network client identity installer and returns only
    /// its signing request text.
    /// </summary>
    public async Task<string> GetNetworkCertificateSigningRequest(string serialNumber)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        ICertificateApplication signingRequest = await networkConfiguration.NetworkClientIdentityInstaller.ApplyForCertificate();

        return signingRequest.SigningRequest;
    }

    /// <summary>
    /// Starts a new certificate application and installs the given certificate through it. It does
    /// not reuse the application from an earlier GetNetworkCertificateSigningRequest call.
    /// </summary>
    public async Task InstallNetworkClientCertificate(string serialNumber, string certificate)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        ICertificateApplication signingRequest = await networkConfiguration.NetworkClientIdentityInstaller.ApplyForCertificate();

        await signingRequest.InstallCertificate(certificate, true);
    }

    public async Task UninstallNetworkClientCertificate(string serialNumber)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        await networkConfiguration.NetworkClientIdentityInstaller.Uninstall();
    }

    public async Task InstallNetworkServerIdentityCertificate(string serialNumber, string certificate)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        await networkConfiguration.NetworkServerIdentityInstaller.Install(certificate);
    }

    public async Task UninstallNetworkServerIdentityCertificate(string serialNumber)
    {
        INetworkConfiguration networkConfiguration = CreateNetworkConfiguration(serialNumber);

        await networkConfiguration.NetworkServerIdentityInstaller.Uninstall();
    }

    /// <summary>
    /// Shared helper for the serial-number-based network methods, so each one resolves the device
    /// and builds its own configuration object.
    /// </summary>
    private INetworkConfiguration CreateNetworkConfiguration(string serialNumber)
    {
        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        return _lazyNetworkingModule.Value.CreateConfiguration(sdkDevice);
    }

    /// <summary>
    /// Resolves the device first, so an unknown serial number throws before any property factory is
    /// created.
    /// </summary>
    private async Task SetProperty(string serialNumber, string propertyKey, PropertyValue propertyValue)
    {
        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        await SetProperty(sdkDevice, propertyKey, propertyValue);
    }

    /// <summary>
    /// Only the requested key is created, and the map's transaction sets just that key. Nothing
    /// reaches the device until Commit completes.
    /// </summary>
    private async Task SetProperty(IDevice device, string propertyKey, PropertyValue propertyValue)
    {
        IPropertyFactory propertyFactory = await _lazyPropertyModule.Value.CreatePropertyFactory();

        IReadOnlyDictionary<string, IProperty> propertyMap = await propertyFactory.CreateProperties(device, new[] { propertyKey });

        IPropertyTransaction propertyTransaction = propertyMap.StartTransaction();
        propertyTransaction.Set(propertyKey, propertyValue);

        await propertyTransaction.Commit();
    }

    /// <summary>
    /// Personal networks are joined through the Wi-Fi connector, with the password carried in the
    /// connection parameters.
    /// </summary>
    private async Task ConnectToWiFiWithPassword(string serialNumber, string networkName, WiFiAccessProtocol protocol, bool isFastTransition, string password)
    {
        var wiFiConnectionProtocol = new WiFiConnectionProtocol(protocol, isFastTransition);
        var connectionParameters = WiFiConnectionParameters.WithPassword(networkName, wiFiConnectionProtocol, password);

        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        await GetWiFiConnector(sdkDevice).ConnectToWiFiNetwork(connectionParameters);
    }

    /// <summary>
    /// Enterprise credentials are stored on the Wi-Fi configuration first. The connector is then
    /// asked to join without a password, so the order of these two steps matters.
    /// </summary>
    private async Task ConnectToWiFiWithCredentials(string serialNumber, string networkName, WiFiAccessProtocol protocol, bool isFastTransition, string username, string password)
    {
        await CreateNetworkConfiguration(serialNumber).WiFi.AuthenticateWithCredentials(username, password, true);

        var wiFiConnectionProtocol = new WiFiConnectionProtocol(protocol, isFastTransition);
        var connectionParameters = WiFiConnectionParameters.WithoutPassword(networkName, wiFiConnectionProtocol);

        IDevice sdkDevice = GetDeviceBySerialNumber(serialNumber);

        await GetWiFiConnector(sdkDevice).ConnectToWiFiNetwork(connectionParameters);
    }
}
