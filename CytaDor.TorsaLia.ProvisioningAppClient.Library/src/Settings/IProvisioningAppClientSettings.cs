/*
 * Exposes read-only application settings: service endpoints, analytics credentials, SDK
 * identifiers, firmware and NTP options, a network timeout, window placement, and Skip flags that
 * each switch off one check or step.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;

public interface IProvisioningAppClientSettings
{
    string DefaultNtpPool { get; }
    bool EnforceFixedFirmwareUpdate { get; }
    int NetworkConnectionTimeoutInSeconds { get; }
    string EnvironmentName { get; }
    /// <summary>
    /// Checksum, URI and version are nullable, so a fixed firmware may be left unconfigured.
    /// </summary>
    string? FirmwareChecksum { get; }
    Uri? FirmwareUri { get; }
    Version? FirmwareVersion { get; }
    Uri GlobalModelServiceFirmwareUri { get; }
    bool GoogleAnalyticsDisabled { get; }
    string GoogleAnalyticsMeasurementId { get; }
    string GoogleAnalyticsMeasurementProtocolEndpoint { get; }
    string GoogleAnalyticsSecret { get; }
    Uri ProvisioningAppGatewayAuthenticationUri { get; }
    Uri ProvisioningAppGatewayServiceUri { get; }
    Uri ProvisioningAppUri { get; }
    Uri ProvisioningOperationsUri { get; }
    Version ProvisioningAppVersion { get; }
    string SdkConfigAppId { get; }
    string SdkConfigAppName { get; }
    string SdkConfigPartnerKey { get; }
    bool SkipAppVersionCheck { get; }
    bool SkipFirmwareVersionCheck { get; }
    bool SkipFenlarioConfigurationDeleteStep { get; }
    bool SkipNtpServerCheck { get; }
    bool SkipSingleInstanceCheck { get; }
    bool SkipSplashScreenAnimation { get; }
    bool SkipWifiConfiguration { get; }
    /// <summary>
    /// The window position is optional; null leaves each coordinate unset.
    /// </summary>
    int? WindowPositionLeft { get; }
    int? WindowPositionTop { get; }
}
