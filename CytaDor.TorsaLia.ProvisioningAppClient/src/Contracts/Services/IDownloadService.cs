namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Downloads a file's bytes.
/// </summary>
public interface IDownloadService
{
    Task<byte[]> DownloadFileBytes(string url);
}
