using System;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

/// <summary>
/// Represents a Newport Bridge configuration
/// </summary>
/// <param name="DeviceCertificate">The certificate configured on the device.</param>
/// <param name="DeviceId">The id of the device.</param>
/// <param name="DpsIdScope">The DPS Id Scope value.</param>
/// <param name="GatewayAuthenticationUri">Authentication URI required for connection.</param>
/// <param name="GatewayServiceUri">The Service URI for connection to the Gateway.</param>
/// <param name="InstanceId">The Instance id of the customer bridge in which the device is connected.</param>
/// <param name="RenewGnpProtocolUpdateCheckInterval">Renew gnp protocol update check interval.</param>
public record NewportBridgeConfiguration(string DeviceCertificate, string DeviceId, string DpsIdScope, Uri GatewayAuthenticationUri, Uri GatewayServiceUri, string InstanceId, string RenewGnpProtocolUpdateCheckInterval);
