using Fenlario.NET.Sdk.Core;

namespace Fenlario.NET.Sdk.Files
{
    /// <summary>
    /// Thrown for file-name, transfer and checksum failures in this module.
    /// </summary>
    public class FilesException : DefaultFenlarioException
    {
        public FilesException(string message) : base(message) { }
    }
}
