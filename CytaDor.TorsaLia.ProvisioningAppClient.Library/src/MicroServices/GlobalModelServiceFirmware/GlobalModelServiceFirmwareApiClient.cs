/*
 * Reads a product's firmware releases and a release's download link from the configured rest
 * service. Each overload without a token forwards to its counterpart with CancellationToken.None.
 * That counterpart builds a relative route and lets the base class send a GET and read the JSON
 * body into the result type. The optional vendor id becomes a query string only when it is given.
 * The firmware version is escaped so that it stays a single path segment.
 */
using alroZa.RestClient.ClientGenerator;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.GlobalModelServiceFirmware;

/// <summary>
/// The firmware releases of the global model service, relative to the base URI of the configured rest
/// service. The backend stand-in (stubs/ProvisioningBackend) serves the same routes.
/// </summary>
public class GlobalModelServiceFirmwareApiClient : GeneratedApiClientBase, IGlobalModelServiceFirmwareApiClient
{
    public GlobalModelServiceFirmwareApiClient(RestClientApiConfiguration configuration) : base(configuration)
    {
    }

    public Task<ICollection<PublicFirmwareReleaseResponse>> FirmwareRelease_PublicFirmwareReleasesAsync(int productId) =>
        FirmwareRelease_PublicFirmwareReleasesAsync(productId, CancellationToken.None);

    public Task<ICollection<PublicFirmwareReleaseResponse>> FirmwareRelease_PublicFirmwareReleasesAsync(int productId, CancellationToken cancellationToken) =>
        GetAsync<ICollection<PublicFirmwareReleaseResponse>>($"api/firmwarereleases/{productId}", cancellationToken);

    public Task<ICollection<PublicFirmwareReleaseResponse2>> FirmwareReleasesPublic_PublicFirmwareReleasesAsync(int productId, int? vendorId) =>
        FirmwareReleasesPublic_PublicFirmwareReleasesAsync(productId, vendorId, CancellationToken.None);

    /// <summary>
    /// Example: productId 5 and vendorId 2 give api/public/firmwarereleases/5?vendorId=2, and with
    /// vendorId null the route ends at /5.
    /// </summary>
    public Task<ICollection<PublicFirmwareReleaseResponse2>> FirmwareReleasesPublic_PublicFirmwareReleasesAsync(int productId, int? vendorId,
        CancellationToken cancellationToken) =>
        GetAsync<ICollection<PublicFirmwareReleaseResponse2>>($"api/public/firmwarereleases/{productId}{VendorQuery(vendorId)}",
            cancellationToken);

    public Task<DownloadFirmwareReleaseResponse> FirmwareReleasesPublic_GetFirmwareReleaseDownloadLinkAsync(int productId, string firmwareVersion,
        int? vendorId) =>
        FirmwareReleasesPublic_GetFirmwareReleaseDownloadLinkAsync(productId, firmwareVersion, vendorId, CancellationToken.None);

    /// <summary>
    /// The version is escaped as one path segment, so 1.2/3 is sent as 1.2%2F3 and does not split
    /// the route into two segments.
    /// </summary>
    public Task<DownloadFirmwareReleaseResponse> FirmwareReleasesPublic_GetFirmwareReleaseDownloadLinkAsync(int productId, string firmwareVersion,
        int? vendorId, CancellationToken cancellationToken) =>
        GetAsync<DownloadFirmwareReleaseResponse>(
            $"api/public/firmwarereleases/{productId}/{Escape(firmwareVersion)}/downloadlink{VendorQuery(vendorId)}", cancellationToken);

    /// <summary>
    /// Returns an empty string for null, so the route gets no question mark; any given id, 0
    /// included, is written as it is.
    /// </summary>
    private static string VendorQuery(int? vendorId) => vendorId is null ? string.Empty : $"?vendorId={vendorId}";
}
