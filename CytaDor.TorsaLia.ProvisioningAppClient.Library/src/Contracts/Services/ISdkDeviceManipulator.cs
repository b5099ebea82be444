/*
 * Wraps SDK calls on a device. Setters and actions take a serial number, while most getters take
 * an IDevice, which GetDeviceBySerialNumber provides, so a caller resolves the device first. The
 * calls cover starting and stopping the agent, configuration upload and install, date, time zone
 * and NTP, proxy, Ethernet, Wi-Fi and network certificates.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.DeviceModels.Contracts.Devices;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Networking.Configuration;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using Fenlario.NET.Sdk.Properties;

public interface ISdkDeviceManipulator
{
    Task DeleteProxyConfiguration( string serialNumber );
    Task EnsureEthernetIsEnabled( string serialNumber );
    Task SetDateTime( string serialNumber, DateTime dateTime );
    Task SetNtpServer( string serialNumber, string ntpServer );
    Task InstallTorsaLiaConfiguration( string serialNumber );
    Task SetDeviceName( string serialNumber, string newName );
    Task SetTimeZone( string serialNumber, string timeZone );
    Task SetEthernetWithCredentials( string serialNumber, string user, string password );
    Task StartNewportAgent( string serialNumber );
    Task StopNewportAgent( string serialNumber );
    /// <summary>
    /// The proxy is given as a Uri; DeleteProxyConfiguration removes it again.
    /// </summary>
    Task UpdateProxyConfiguration( string serialNumber, Uri uri );
    Task UploadConfiguration( NewportBridgeConfiguration configuration, string serialNumber );
    Task EnableEthernet( string serialNumber );
    Task EnableWifi( string serialNumber );
    IDevice GetDeviceBySerialNumber( string serialNumber );
    Task<Firmware> GetFirmwareVersion( IDevice device );
    Task<string> GetVariant( IDevice device );
    Task<string> GetTimeZone( IDevice device );
    Task<DateTime>             GetLastDateTime( IDevice                   device );
    Task<string>               GetEthernetAuthenticationMethod( IDevice   device );
    /// <summary>
    /// GetNetworkStatus, GetConfig and GetWiFiConnector return at once, unlike the other getters,
    /// which are awaited.
    /// </summary>
    INetworkStatus             GetNetworkStatus( IDevice                  device );
    /// <summary>
    /// May complete with null, so callers must check the result before use; the same holds for
    /// GetEthernetParameters, GetConfig and GetWiFiConnector.
    /// </summary>
    Task<IProperty?>           GetTorsaLiaStatus( IDevice                device );
    Task<string>               GetNtpServer( IDevice                      device );
    Task<EthernetParameters?>  GetEthernetParameters( string              serialNumber );
    INetworkConfiguration? GetConfig( IDevice             device );
    IWiFiConnector? GetWiFiConnector( IDevice device );
    /// <summary>
    /// The username is optional and null by default, for networks joined with a password alone.
    /// </summary>
    Task ConnectToWiFiWithPasswordOrCredentials( string serialNumber, string networkName, WiFiAccessProtocol protocol, bool isFastTransition, string password, string? username = null );
    /// <summary>
    /// The signing request and certificates travel as strings, and client and server identity
    /// certificates each have their own install and uninstall call.
    /// </summary>
    Task<string> GetNetworkCertificateSigningRequest(string serialNumber);
    Task InstallNetworkClientCertificate(string serialNumber, string certificate);
    Task UninstallNetworkClientCertificate(string serialNumber);
    Task InstallNetworkServerIdentityCertificate(string serialNumber, string certificate);
    Task UninstallNetworkServerIdentityCertificate(string serialNumber);
}
