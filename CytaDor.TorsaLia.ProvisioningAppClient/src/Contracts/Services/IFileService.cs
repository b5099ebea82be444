namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Picks a file to open, or saves content to a file the user picks.
/// </summary>
public interface IFileService
{
    Task<string?> OpenFile(string? filter = null, bool multiselect = false);

    Task SaveFile(string content, string filename, string? defaultExt = null, string? filter = null);

    Task<(bool, string?)> SaveFile(byte[] content, string filename, string? defaultExt = null, string? filter = null);
}
