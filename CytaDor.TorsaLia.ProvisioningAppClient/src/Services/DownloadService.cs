using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

public class DownloadService : IDownloadService
{
    private readonly IHttpClientFactory _httpClientFactory;

    public DownloadService(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// Only HTTPS URLs on fenlario.com or its subdomains are fetched; any other URL throws before a
    /// request is made.
    /// </summary>
    public async Task<byte[]> DownloadFileBytes(string url)
    {
        ValidateUrl(url);

        using var httpClient = _httpClientFactory.CreateClient();

        try
        {
            return await httpClient.GetByteArrayAsync(url);
        }
        catch (Exception exception)
        {
            // Network and HTTP status failures surface as InvalidOperationException with the cause
            // kept as inner exception.
            throw new InvalidOperationException("Failed to download the file.", exception);
        }
    }

    private static void ValidateUrl(string url)
    {
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
        {
            throw new ArgumentException("Invalid URL format.", nameof(url));
        }

        if (uri.Scheme != Uri.UriSchemeHttps)
        {
            throw new InvalidOperationException("Insecure connection not allowed. HTTPS is required.");
        }

        // Exact match or a ".fenlario.com" suffix; a host like "evilfenlario.com" fails both
        // checks.
        if (!uri.Host.Equals("fenlario.com", StringComparison.OrdinalIgnoreCase) &&
            !uri.Host.EndsWith(".fenlario.com", StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidOperationException($"Security Alert: Domain '{uri.Host}' is not trusted. Cannot download file from: {url}");
        }
    }
}
