/*
 * Exposes file access through IFileSystemWrapper: CreateDirectory returns a new DirectoryWrapper
 * on each call without touching disk, and OpenRead opens a read stream.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater
{
    [RegisterAsGlobalSingleton]
	public class FileSystemWrapper : IFileSystemWrapper
    {
        public IDirectoryWrapper CreateDirectory(string path)
        {
            return new DirectoryWrapper(path);
        }

        public Stream OpenRead(string filePath)
        {
            return File.OpenRead(filePath);
        }
    }
}
