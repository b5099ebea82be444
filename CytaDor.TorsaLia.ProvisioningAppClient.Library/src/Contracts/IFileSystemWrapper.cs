/*
 * Hands out an IDirectoryWrapper for a path and opens files for reading.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

public interface IFileSystemWrapper
{
    IDirectoryWrapper CreateDirectory(string path);
    Stream OpenRead( string filePath );
}
