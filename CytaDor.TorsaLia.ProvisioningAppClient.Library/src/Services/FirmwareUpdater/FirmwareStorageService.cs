/*
 * Opens a download stream for a firmware package from its Uri, using one HttpClient made by the
 * factory when the service is constructed. The caller owns the returned stream and must dispose
 * it; FirmwareDownloader does so with a using declaration.
 */
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

public sealed class FirmwareStorageService : IFirmwareStorageService
{
    private readonly ILog _log;
    private readonly HttpClient _httpClient;

    public FirmwareStorageService(ILog log, IHttpClientFactory httpClientFactory)
    {
        _log = log;
        _httpClient = httpClientFactory.CreateClient();
    }

    public async Task<Stream> GetFirmwareContent(FirmwareResponse firmware)
    {
        _ = firmware ?? throw new ArgumentNullException(nameof(firmware));

        _log.Information("Downloading firmware {firmwareVersion}", firmware.ToString());

        var firmwareStream = await _httpClient.GetStreamAsync(firmware.Uri.ToString());

        _log.Information("New firmware downloaded");

        return firmwareStream;
    }
}
