/*
 * Implements device file operations by sending file commands over the device's GNP channel.
 * Listings read a file count, then one directory entry per file. Reads get the size from the file
 * header and then pull segments until that size is filled. Writes send a header and then ordered
 * segments. Deletion sends the command and then polls status through FileDeletionHandle. NACKs
 * with sub-command 247 become FileNotFoundOnDeviceException.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Files.Gnp;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.Files
{
    internal class FileExplorer : IFileExplorer
    {
        private readonly IDeviceInternal device;

        internal FileExplorer(IDeviceInternal device)
        {
            this.device = device;
        }

        private IGnpChannel GnpChannel => device.GetGnpChannel();

        private async Task<int> GetNumberOfFiles()
        {
            // The FirstBlock directory request returns a block whose byte 1 holds the number of
            // entries that the following NextBlock requests will return.
            byte[] response = await GnpChannel.ReadWithParams<byte[], byte>(FileCommand.GetDir, FileId.FirstBlock).FirstAsync();
            return response[1];
        }

        public IObservable<FileInfo> GetFileListing()
        {
            // One NextBlock request is made for each counted entry, so a count of zero gives an
            // empty listing.
            return GetNumberOfFiles()
                .ToObservable()
                .SelectMany(numberOfFiles =>
                    Observable.Range(0, numberOfFiles)
                    .SelectAsync(_ => GetNextFileInfo()));
        }

        private async Task<FileInfo> GetNextFileInfo()
        {
            byte[] response = await GnpChannel.ReadWithParams<byte[], byte>(FileCommand.GetDir, FileId.NextBlock).FirstAsync();
            if (response == null || response.Length < 25)
            {
                throw new FilesException("Invalid file info received from device");
            }
            // The low 6 bits of byte 0 give a length that includes a fixed 24-byte part, so the
            // name is length minus 24 bytes starting at offset 25. For example, 0x1E gives 30,
            // which is a 6-byte name at bytes 25 to 30 and needs a response of at least 31 bytes.
            int filenameLength = response[0] & 0x3F;
            if (filenameLength < 24 || filenameLength - 24 > response.Length - 25)
            {
                throw new FilesException("Invalid file name length received from device");
            }
            // Bytes 5 to 20 hold the MD5 checksum, and bytes 21 to 24 hold the size, read
            // big-endian.
            int filesize = BitTranslator.ReadBigEndianInt(response, 21);
            byte[] md5ChecksumBytes = new byte[16];
            Array.Copy(response, 5, md5ChecksumBytes, 0, 16);

            string filename = System.Text.Encoding.ASCII.GetString(response, 25, filenameLength - 24);

            return new FileInfo(filename, filesize, md5ChecksumBytes);
        }

        public async Task<FileInfo> GetFileInfo(string filename)
        {
            // The name match is exact and case-sensitive, unlike Exists. A missing file raises
            // FileNotFoundOnDeviceException instead of returning null.
            return await GetFileListing().FirstOrDefaultAsync(info => info.Name == filename) ?? throw new FileNotFoundOnDeviceException(filename);
        }

        public async Task<bool> Exists(string filename)
        {
            // Names are compared ordinally, ignoring case, and a single boolean is produced.
            return await GetFileListing().Any(fileInfo => String.Equals(filename, fileInfo.Name, StringComparison.OrdinalIgnoreCase)).FirstAsync();
        }

        public async Task<byte[]> ReadFile(string filename)
        {
            int fileSize = await GetFileSizeOnDevice(filename);
            if (fileSize < 0)
            {
                throw new FilesException("Invalid file size reported by device");
            }
            int totalBytesRead = 0;
            byte[] result = new byte[fileSize];
            // Segments are pulled until the header's size is filled, and each one must be
            // non-empty and fit the space left. With size 1000, a 512-byte first segment leaves
            // 488, so a 600-byte second segment is rejected. A size of zero returns an empty array
            // without requesting any segment.
            while (totalBytesRead < fileSize)
            {
                byte[] response = await GnpChannel.ReadWithParams<byte[], int>(FileCommand.ReadNextFileSegment, FileId.NextBlock);
                if (response == null || response.Length == 0 || response.Length > fileSize - totalBytesRead)
                {
                    throw new FilesException("Invalid file segment received from device");
                }
                Array.Copy(response, 0, result, totalBytesRead, response.Length);
                totalBytesRead += response.Length;
            }
            return result;
        }

        private async Task<int> GetFileSizeOnDevice(string filename)
        {
            try
            {
                // A NACK with sub-command 247 is rethrown as FileNotFoundOnDeviceException, and
                // any other error passes through unchanged.
                return await GnpChannel.ReadWithParams<int, string>(FileCommand.ReadFileHeader, filename);
            }
            catch (NackException e) when (e.SubCommand == 247)
            {
                throw new FileNotFoundOnDeviceException(filename);
            }
        }

        public async Task WriteFile(string filename, byte[] data)
        {
            await WriteFileHeaderInformation(filename, data);
            await WriteFileSegments(data);
        }

        public async Task DeleteFile(string filename, CancellationToken cancellationToken)
        {
            try
            {
                // The delete command goes to the channel's primary address. The token covers only
                // the polling that follows, not this write.
                await this.GnpChannel.Write(FileCommand.DeleteFile, filename, this.GnpChannel.PrimaryAddress).FirstAsync();
                FileDeletionHandle deletionChecker = new FileDeletionHandle(this.GnpChannel);
                await deletionChecker.AwaitFileDeletion(cancellationToken);
            }
            catch (NackException e) when (e.SubCommand == 247)
            {
                throw new FileNotFoundOnDeviceException(filename);
            }
        }

        public async Task ValidateChecksum(string filename, byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                // The MD5 of the local data is compared with the checksum the device lists for
                // this file, so the file must already appear in the listing.
                byte[] dataChecksum = md5.ComputeHash(data);
                FileInfo info = await GetFileInfo(filename);
                if (!dataChecksum.SequenceEqual(info.Md5Checksum))
                {
                    throw new FilesException("MD5 checksum validation failed");
                }
            }
        }

        private async Task WriteFileHeaderInformation(string filename, byte[] data)
        {
            try
            {
                // The header carries the name and total length and is sent before any segment.
                // Only NACKs and timeouts are wrapped in FilesException.
                await GnpChannel.Write(FileCommand.WriteFileHeader, new FileHeader(filename, data.Length)).FirstAsync();
            }
            catch (Exception e) when (e is NackException or TimeoutException)
            {
                throw new FilesException($"Failed to write file header information for file {filename} with data {data}");
            }
        }

        /// <summary>
        /// Segments are sent one at a time in the order FileSegment.From yields them. The first one
        /// that fails stops the write and reports its sequence number.
        /// </summary>
        private async Task WriteFileSegments(byte[] data)
        {
            // File must be broken into 'segments' of data that can be sent to the device
            foreach (FileSegment segment in FileSegment.From(data))
            {
                try
                {
                    await GnpChannel.Write(FileCommand.WriteFileSegment, segment.Data).FirstAsync();
                }
                catch (Exception e) when (e is NackException or TimeoutException)
                {
                    throw new FilesException($"Write file segment error at sequence {segment.SequenceNr}");
                }
            }
        }
    }
}
