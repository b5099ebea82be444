/*
 * Turns a filename into the ASCII bytes that file commands send, throwing FilesException above 20
 * bytes.
 */
using System.Text;

namespace Fenlario.NET.Sdk.Files.Gnp
{
    internal class FileHeaderSerializer
    {

        private const int MaxFilenameBytes = 20;
        public static byte[] SerializeFilename(string filename)
        {
            // Non-ASCII characters are replaced, not rejected, before the length check.
            var bytes = Encoding.ASCII.GetBytes(filename);
            if(bytes.Length > MaxFilenameBytes)
            {
                throw new FilesException($"The specified filename is too long. The device only accepts filenames up to {MaxFilenameBytes} ASCII characters");
            }

            return bytes;
        }
    }
}
