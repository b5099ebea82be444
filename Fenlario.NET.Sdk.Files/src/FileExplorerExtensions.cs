/*
 * Adds convenience overloads: local files are read from disk and sent under their bare file name,
 * and deletion gets a timeout.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Files
{
    public static class FileExplorerExtensions
    {
        /// <summary>
        /// Only the file name reaches the device, so a path ending in data\cfg.bin becomes cfg.bin.
        /// A missing local file throws FileNotFoundException before the device is contacted.
        /// </summary>
        public static Task WriteFile(this IFileExplorer fileExplorer, string filepath)
        {
            if(!File.Exists(filepath))
            {
                throw new FileNotFoundException();
            }
            string filename = Path.GetFileName(filepath);
            byte[] data = File.ReadAllBytes(filepath);
            return fileExplorer.WriteFile(filename, data);
        }

        public static Task ValidateChecksum(this IFileExplorer fileExplorer, string filepath)
        {
            if(!File.Exists(filepath))
            {
                throw new FileNotFoundException();
            }
            string filename = Path.GetFileName(filepath);
            byte[] data = File.ReadAllBytes(filepath);
            return fileExplorer.ValidateChecksum(filename, data);
        }

        /// <summary>
        /// The timeout cancels only the status polling after the delete command, and the token
        /// source is disposed once the call finishes.
        /// </summary>
        public static async Task DeleteFile(this IFileExplorer fileExplorer, string filename, TimeSpan timeout) 
        { 
            using CancellationTokenSource timeoutTokenSource = new CancellationTokenSource(timeout);
            await fileExplorer.DeleteFile(filename, timeoutTokenSource.Token);
        }

        public static Task DeleteFile(this IFileExplorer fileExplorer, string filename) 
        { 
            // The default timeout is 10 seconds.
            return fileExplorer.DeleteFile(filename, TimeSpan.FromSeconds(10));
        }

    }
}
