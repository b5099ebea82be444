/*
 * Decides which firmware a device of a given product should receive. When settings enforce a fixed
 * firmware, it validates the configured version, checksum and URI and returns them without calling
 * the API. Otherwise it lists the public releases for the product and requests a download link for
 * each release in turn. It keys the results by parsed version and returns the entry with the
 * highest version. An empty release list throws InvalidOperationException.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.GlobalModelServiceFirmware;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using alroZa.Core.Logging;
using alroZa.RestClient.ClientGenerator;
using System;
using System.Linq;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

internal class GlobalModelService : IGlobalModelService
{
    private readonly IGlobalModelServiceFirmwareApiClient _firmwareClient;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly ILog _log;

    public GlobalModelService(IGeneratedRestClientMessageSender messageSender,
        IProvisioningAppClientSettings provisioningAppClientSettings,
        ILog log)
    {
        _firmwareClient =
            new GlobalModelServiceFirmwareApiClient(
                new RestClientApiConfiguration(messageSender, "GlobalModelServiceFirmware"));
        _settings = provisioningAppClientSettings;
        _log = log;
    }

    public async Task<FirmwareResponse> GetFirmwareInformation(int productId)
    {
        if (_settings.EnforceFixedFirmwareUpdate)
        {
            // With ProvisioningAppClientSettings the enforce flag already requires all three
            // values, but each property re-reads the settings store, so these checks guard the
            // values actually read here.
            ArgumentNullException.ThrowIfNull(_settings.FirmwareVersion);
            ArgumentNullException.ThrowIfNull(_settings.FirmwareChecksum);
            ArgumentNullException.ThrowIfNull(_settings.FirmwareUri);

            _log.Information(
                "Required firmware was specified in the appsettings.json: firmwareVersion: {firmwareVersion}, uri: {uri}, checksum: {checksum}.",
                _settings.FirmwareVersion,
                _settings.FirmwareUri,
                _settings.FirmwareChecksum);

            return new FirmwareResponse(_settings.FirmwareVersion, new Checksum(_settings.FirmwareChecksum), _settings.FirmwareUri);
        }

        var response =
            await _firmwareClient.FirmwareReleasesPublic_PublicFirmwareReleasesAsync(productId: productId,
                null);

        if (!response.Any())
        {
            throw new InvalidOperationException(
                $"No firmware available for this device (productId: {productId}).");
        }

        // Keying by Version makes the comparison numeric: 1.10.0 ranks above 1.9.0, where an
        // ordinal string comparison would rank it below. A repeated version overwrites the earlier
        // entry.
        var firmwareByVersion = new Dictionary<Version, FirmwareResponse>();
        foreach (var firmwareRelease in response)
        {
            // One awaited download-link request per release, issued one after another, so total
            // latency grows with the number of releases.
            var firmwareDownloadLink =
                await _firmwareClient.FirmwareReleasesPublic_GetFirmwareReleaseDownloadLinkAsync(
                    productId,
                    firmwareRelease.FirmwareVersion, null);

            // new Version throws on a release version string it cannot parse, which fails the
            // whole lookup.
            firmwareByVersion[new Version(firmwareRelease.FirmwareVersion)] =
                new FirmwareResponse(new Version(firmwareRelease.FirmwareVersion),
                    new Checksum(firmwareRelease.Md5Checksum), firmwareDownloadLink.DownloadLink);
        }

        var maxVersion = firmwareByVersion.Keys.Max();

        if (maxVersion is null)
        {
            throw new InvalidOperationException(
                $"No firmware available for this device (productId: {productId}).");
        }

        return firmwareByVersion[maxVersion];
    }
}
