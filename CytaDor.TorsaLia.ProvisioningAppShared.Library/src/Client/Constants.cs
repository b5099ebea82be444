/*
 * Shared constants for the provisioning client: fixed defaults and timings used directly, plus
 * dotted strings such as "TorsaLia.ProvisioningApp.FirmwareUri" that name settings rather than
 * hold their values. Device takes InitialIpAddress as its default IpAddress, and DetachedDevice
 * fills EapMethod and AuthenticationMethod with the two "None" constants. No member can be
 * reassigned, so nothing here depends on setup order.
 */
using System;
using System.Collections.Generic;
namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Client
{
    public static class Constants
    {
        /// <summary>
        /// Device's IpAddress defaults to this, so a record built without an address reports
        /// 0.0.0.0.
        /// </summary>
        public const string InitialIpAddress = "0.0.0.0";
        public const string AuthenticationMethodNone = "None";
        public const string EapMethodNone = "None";
        /// <summary>
        /// Stored as text rather than a TimeSpan; in hh:mm:ss form it parses to 12 hours.
        /// </summary>
        public const string RenewVeldazoProtocolUpdateCheckInterval = "12:00:00";
        /// <summary>
        /// 15000 ms is 15 seconds; dividing by MillisecondsInSecond gives 15.0.
        /// </summary>
        public const long DeviceTimeSyncIntervalInMilliseconds = 15000;
        /// <summary>
        /// A double keeps fractions in division, so 1500 / 1000 yields 1.5 rather than 1.
        /// </summary>
        public const double MillisecondsInSecond = 1000;
        public const string AppName = "TorsaLiaProvisioning";
        /// <summary>
        /// Strings like this hold a dotted name, not the pool, URI or version itself, so editing
        /// one changes the identifier, not a value.
        /// </summary>
        public const string DefaultNtpPool = "TorsaLia.ProvisioningApp.DefaultNtpPool";
        public const string EnvironmentName = "TorsaLia.ProvisioningApp.EnvironmentName";
        public const string NetworkConnectionTimeoutInSeconds = "TorsaLia.ProvisioningApp.NetworkConnectionTimeoutInSeconds";
        public const string FirmwareChecksum = "TorsaLia.ProvisioningApp.FirmwareChecksum";
        public const string FirmwareUri = "TorsaLia.ProvisioningApp.FirmwareUri";
        public const string FirmwareVersion = "TorsaLia.ProvisioningApp.FirmwareVersion";
        public const string GlobalModelServiceUri = "CytaDor.TorsaLia.GlobalModelService.Firmware.Uri.Public";
        public const string GoogleAnalyticsDisabled = "TorsaLia.ProvisioningApp.GoogleAnalytics.Disabled";
        public const string GoogleAnalyticsMeasurementId = "TorsaLia.ProvisioningApp.GoogleAnalytics.MeasurementId";
        public const string GoogleAnalyticsMeasurementProtocolEndpoint = "TorsaLia.ProvisioningApp.GoogleAnalytics.MeasurementProtocolEndpoint";
        public const string GoogleAnalyticsSecret = "TorsaLia.ProvisioningApp.GoogleAnalytics.Secret";
        /// <summary>
        /// Nullable in type but always set to 10 seconds here.
        /// </summary>
        public static readonly TimeSpan? LogsShippingPeriod = TimeSpan.FromSeconds(10);
        public const string ProvisioningAppGatewayAuthenticationUri = "TorsaLia.ProvisioningApp.GatewayAuthentication.Uri";
        public const string ProvisioningAppGatewayServiceUri = "TorsaLia.ProvisioningApp.GatewayService.Uri";
        public const string ProvisioningAppUri = "TorsaLia.ProvisioningApp.Uri";
        public const string ProvisioningOperationsUri = "TorsaLia.ProvisioningApp.ProvisioningOperations.Uri";
        public const string ProvisioningAppVersion = "TorsaLia.ProvisioningApp.Version";
        public const string SdkConfigAppId = "SdkConfig.AppId";
        public const string SdkConfigAppName = "SdkConfig.AppName";
        public const string SdkConfigPartnerKey = "SdkConfig.PartnerKey";
        public const string ShowConsoleEnvVariableName = "TorsaLia.ProvisioningApp.ShowConsole";
        public const string WindowPositionLeft = "TorsaLia.ProvisioningApp.Tests.WindowPosition.Left";
        public const string WindowPositionTop = "TorsaLia.ProvisioningApp.Tests.WindowPosition.Top";
        public const int WifiScanTimeInMiliseconds = 40000;
        public const string ZipExtension = ".zip";
        /// <summary>
        /// Verbatim string, so backslashes are literal; the trailing one lets a file name be
        /// appended directly.
        /// </summary>
        public const string LocalApplicationDataSubfolder = @"Fenlario\ProvisioningAppClient\";
        public const string MsiInstallerFileName = "TorsaLiaProvisioning.Installer.msi";
        public const string MsiInstallerExtension = ".msi";
        /// <summary>
        /// Uses the description|pattern pair format of Windows file dialog filters.
        /// </summary>
        public const string MsiInstallerFilter = "(*.msi)|*.msi";
        public const string TrustedInstallerDomain = "fenlario.com";
        public const int Panacast50DeviceNameMaxLength = 56;
        /// <summary>
        /// A hash set makes Contains a hash lookup; the read-only interface exposes no add or
        /// remove.
        /// </summary>
        public static readonly IReadOnlySet<int> SupportedProducts = new HashSet<int>()
        {
            12297,
            12305,
            12306
        };
        public const int ProvisioningCodeLength = 12;
        /// <summary>
        /// Matches 0 to 12 uppercase ASCII letters or digits, so a partial code like "AB12" passes
        /// while lowercase "ab12" fails; reaching ProvisioningCodeLength is not enforced by this
        /// pattern.
        /// </summary>
        public const string ProvisioningCodeAllowedCharactersRegex = @"^[A-Z0-9]{0,12}$";
        public const string SkipAppVersionCheck = "TorsaLia.ProvisioningApp.Tests.SkipAppVersionCheck";

        public const string SkipFirmwareVersionCheck = "TorsaLia.ProvisioningApp.SkipFirmwareVersionCheck";

        public const string SkipFenlarioConfigurationDeleteStep = "TorsaLia.ProvisioningApp.SkipFenlarioConfigurationDeleteStep";

        public const string SkipNtpServerCheck = "TorsaLia.ProvisioningApp.SkpNtpServerCheck";

        public const string SkipSingleInstanceCheck = "TorsaLia.ProvisioningApp.SkipSingleInstanceCheck";

        public const string SkipSplashScreenAnimation = "TorsaLia.ProvisioningApp.SkipSplashScreenAnimation";

        public const string SkipWifiConfiguration = "TorsaLia.ProvisioningApp.SkipWifiConfiguration";

    }
}
