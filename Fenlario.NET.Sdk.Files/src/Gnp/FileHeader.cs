namespace Fenlario.NET.Sdk.Files.Gnp
{
    /// <summary>
    /// The size travels as a 4-byte big-endian field in the header command.
    /// </summary>
    internal class FileHeader
    {
        public FileHeader(string filename, int size)
        {
            Filename = filename;
            Size = size;
        }

        /// <summary>
        /// Name of the file that is being sent
        /// This must be an ASCII encoded string not longer than 20 characters.
        /// </summary>
        public string Filename { get; }

        /// <summary>
        /// Size of the file
        /// This cannot be bigger than the space available to files on the device, which should be around 1.5 MB)
        /// Otherwise an error will be returned.
        /// </summary>
        public int Size { get; }
    }
}
