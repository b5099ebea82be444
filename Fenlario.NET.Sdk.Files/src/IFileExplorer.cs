using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Files
{
    /// <summary>
    /// File operations on a connected device; file names are limited to 20 ASCII characters.
    /// </summary>
    public interface IFileExplorer
    {
        /// <summary>
        /// Retrieve the list of files that are present on the device.
        /// </summary>
        /// <returns>An observable that returns a FileEntry for every file present on the device</returns>
        /// <remarks>The order in which the files on the device are sent is not guaranteed</remarks>
        IObservable<FileInfo> GetFileListing();

        /// <summary>
        /// Retrieves the <see cref="FileInfo"/> for the file with the specified name
        /// </summary>
        /// <param name="filename">The name of the file</param>
        /// <returns>Information about the requested file</returns>
        Task<FileInfo> GetFileInfo(string filename);

        /// <summary>
        /// Checks if the device has a file with the specified name.
        /// </summary>
        /// <param name="filename">The name of the file to check for existance</param>
        /// <returns>true if the file exists, false otherwise</returns>
        Task<bool> Exists(string filename);

        /// <summary>
        /// Read the contents of a file from the device.
        /// </summary>
        /// <param name="filename">The name of the file to read</param>
        /// <returns>The data in the specified file</returns>
        /// <exception cref="FilesException">Thrown if the file could not be read or is corrupt</exception>
        Task<byte[]> ReadFile(string filename);

        /// <summary>
        /// Upload a file to the device
        /// </summary>
        /// <param name="filename">The name of the file to upload</param>
        /// <param name="data">The data to upload</param>
        Task WriteFile(string filename, byte[] data);

        /// <summary>
        /// Verify that the checksum on the supplied data matches that on the device.
        /// </summary>
        /// <param name="filename">The name of the file to verify</param>
        /// <param name="data">The expected content of the file</param>
        Task ValidateChecksum(string filename, byte[] data);

        /// <summary>
        /// Delete a file from the device
        /// </summary>
        /// <param name="filename">The name of file to be deleted</param>
        Task DeleteFile(string filename, CancellationToken cancellationToken);
    }
}
