/*
 * Exposes the client's configuration as typed properties over an ISettings store, each bound to a
 * fixed key string. Every property reads the store on each access and caches nothing, so store
 * changes show on the next read and parse errors surface where the value is used. Required values
 * go through GetSetting. Optional ones yield null or a false default when absent. A few flags are
 * derived from several entries.
 */
using System.Globalization;
using alroZa.Core.Settings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;

public class ProvisioningAppClientSettings : IProvisioningAppClientSettings
{
    private readonly ISettings _settings;

    public ProvisioningAppClientSettings(ISettings settings)
    {
        _settings = settings;
    }

    public string EnvironmentName => _settings.GetSetting("TorsaLia.ProvisioningApp.EnvironmentName");

    public string DefaultNtpPool => _settings.GetSetting("TorsaLia.ProvisioningApp.DefaultNtpPool");
    /// <summary>
    /// True only when all three firmware overrides are present: a non-empty checksum, a URI and a
    /// version. For example, setting only the version leaves it false, and the firmware is then
    /// looked up through the API.
    /// </summary>
    public bool EnforceFixedFirmwareUpdate => !string.IsNullOrEmpty(FirmwareChecksum) && FirmwareUri is not null && FirmwareVersion is not null;

    /// <summary>
    /// Parsed with the invariant culture so the result does not depend on the machine locale; a
    /// non-numeric value throws FormatException on every read.
    /// </summary>
    public int NetworkConnectionTimeoutInSeconds => int.Parse(_settings.GetSetting("TorsaLia.ProvisioningApp.NetworkConnectionTimeoutInSeconds"), CultureInfo.InvariantCulture);

    public string? FirmwareChecksum => _settings.GetOptionalSetting("TorsaLia.ProvisioningApp.FirmwareChecksum");

    public Uri? FirmwareUri
    {
        get
        {
            var firmwareUri = _settings.GetOptionalSetting("TorsaLia.ProvisioningApp.FirmwareUri");

            // Empty and missing values both mean no override; a non-empty value that is not an
            // absolute URI makes new Uri throw.
            return !string.IsNullOrEmpty(firmwareUri) ? new Uri(firmwareUri) : null;
        }
    }

    public Version? FirmwareVersion
    {
        get
        {
            var firmwareVersion = _settings.GetOptionalSetting("TorsaLia.ProvisioningApp.FirmwareVersion");

            // Version needs two to four numeric parts, such as 1.2.3; a bare number such as 5
            // throws instead of returning null.
            return !string.IsNullOrEmpty(firmwareVersion) ? new Version(firmwareVersion) : null;
        }
    }


    public Uri GlobalModelServiceFirmwareUri => new(_settings.GetSetting("CytaDor.TorsaLia.GlobalModelService.Firmware.Uri.Public"));

    /// <summary>
    /// Analytics is off when the measurement id or the secret is missing or blank, or when the
    /// disable flag is true; enabling it needs both credentials and a false flag.
    /// </summary>
    public bool GoogleAnalyticsDisabled => string.IsNullOrWhiteSpace(GoogleAnalyticsMeasurementId) || string.IsNullOrWhiteSpace(GoogleAnalyticsSecret) || _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.GoogleAnalytics.Disabled", false);

    public string? GoogleAnalyticsMeasurementId => _settings.GetOptionalSetting("TorsaLia.ProvisioningApp.GoogleAnalytics.MeasurementId");

    public string GoogleAnalyticsMeasurementProtocolEndpoint => _settings.GetSetting("TorsaLia.ProvisioningApp.GoogleAnalytics.MeasurementProtocolEndpoint");

    public string? GoogleAnalyticsSecret => _settings.GetOptionalSetting("TorsaLia.ProvisioningApp.GoogleAnalytics.Secret");

    public Uri ProvisioningAppGatewayServiceUri => new(_settings.GetSetting("TorsaLia.ProvisioningApp.GatewayService.Uri"));

    public Uri ProvisioningAppGatewayAuthenticationUri => new(_settings.GetSetting("TorsaLia.ProvisioningApp.GatewayAuthentication.Uri"));

    public Uri ProvisioningAppUri => new(_settings.GetSetting("TorsaLia.ProvisioningApp.Uri"));

    public Uri ProvisioningOperationsUri => new(_settings.GetSetting("TorsaLia.ProvisioningApp.ProvisioningOperations.Uri"));

    /// <summary>
    /// Version.Parse throws when the configured value is not a valid version string.
    /// </summary>
    public Version ProvisioningAppVersion => Version.Parse(_settings.GetSetting("TorsaLia.ProvisioningApp.Version"));

    public string SdkConfigAppId => _settings.GetSetting("SdkConfig.AppId");

    public string SdkConfigAppName => _settings.GetSetting("SdkConfig.AppName");

    public string SdkConfigPartnerKey => _settings.GetSetting("SdkConfig.PartnerKey");

    public bool SkipAppVersionCheck => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.Tests.SkipAppVersionCheck", false);

    public bool SkipFirmwareVersionCheck => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.SkipFirmwareVersionCheck", false);

    public bool SkipFenlarioConfigurationDeleteStep => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.SkipFenlarioConfigurationDeleteStep", false);

    /// <summary>
    /// Configuration must use this exact key spelling, which differs from the property name.
    /// </summary>
    public bool SkipNtpServerCheck => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.SkpNtpServerCheck", false);

    public bool SkipSingleInstanceCheck => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.SkipSingleInstanceCheck", false);

    public bool SkipSplashScreenAnimation => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.SkipSplashScreenAnimation", false);

    public bool SkipWifiConfiguration => _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.SkipWifiConfiguration", false);

    public int? WindowPositionLeft => _settings.GetOptionalIntSetting("TorsaLia.ProvisioningApp.Tests.WindowPosition.Left");

    public int? WindowPositionTop => _settings.GetOptionalIntSetting("TorsaLia.ProvisioningApp.Tests.WindowPosition.Top");
}
