/*
 * Shared, mutable state of the provisioning client: configuration, the attached device and the
 * last connected one, organization, room, proxy, time and network settings, and the firmware each
 * product requires. Most changes go through methods named for what happened, such as device
 * attached or detached, IP changed, firmware progress or exception raised. Send<T> passes a
 * message object on.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

public interface IAppState
{
    ClientConfiguration ClientConfiguration { get; set; }
    ClientDevice        ClientDevice        { get; set; }
    ClientDevice        LastConnectedClientDevice { get; set; }
    int                 NumberOfRooms { get; }
    ProxyDetails         ProxyDetails        { get; set; }
    /// <summary>
    /// Keyed by product id and read-only to callers, so entries come in only through
    /// AddRequiredFirmwareVersion.
    /// </summary>
    IReadOnlyDictionary<int, FirmwareResponse> RequiredFirmwareVersions { get; }
    string              RoomName            { get; set; }
    bool                IsRoomCodeUsed      { get; set; }
    string              NtpServer           { get; set; }
    CustomTimeZoneInfo  TimeZone            { get; set; }
    Organization        SelectedOrganization { get; set; }
    bool                SingleInstance { get; set; }
    WifiNetwork WifiNetwork { get; set; }
    void AddRequiredFirmwareVersion( int productId, FirmwareResponse requiredFirmwareInformation );
    void ClearOrganization();
    void CodeValidatedForOrganization( Organization organization );
    void DeviceAttached( ClientDevice device );
    void DeviceDetached( ClientDetachedDevice device );
    void DeviceEthernetConnected( string authenticationMethod );
    void DeviceEthernetDisconnected();
    void EthernetDisabled();
    void EthernetEnabled();
    void ExceptionRaised( Exception exception );
    void ExceptionRaised( string errorMessage );
    void FirmwareUpdateFailed();
    void FirmwareUpdateFinished( OutputWithExitCode output );
    void FirmwareUpdateProgressChanged( int percentage );
    /// <summary>
    /// EAP method and authentication method arrive here as strings, not as EapMethod values.
    /// </summary>
    void InitializeNetworkParameters( string ip, bool connected, string eapMethod, string authenticationMethod );
    void IpChanged( string ipAddress, string eapMethod );
    void OrganizationConnected();
    void RoomCompleted();
    void UpdateClientDeviceDateTime( DateTime time );
    void UpdateTimeZone( CustomTimeZoneInfo customTimeZoneInfo );
    void WifiConnectablesUpdated();
    void ChangeSelectedNetworkInterface( NetworkInterface networkInterface );
    void ResetState();
    void SaveProxy(ProxyDetails proxyDetails);
    /// <summary>
    /// T must be a reference type, so a value type can't be sent without boxing.
    /// </summary>
    void Send<T>( T message ) where T : class;
    void UpdateClientDeviceNewFirmwareVersion( Version version );
}
