namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Saves content to a file the user picks.
/// </summary>
public interface IFileService
{
    Task SaveFile(string content, string filename, string? defaultExt = null, string? filter = null);

    Task<(bool, string?)> SaveFile(byte[] content, string filename, string? defaultExt = null, string? filter = null);
}
