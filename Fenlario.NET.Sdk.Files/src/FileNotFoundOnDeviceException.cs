/*
 * Thrown when the device reports that a named file is absent.
 */
using System;

namespace Fenlario.NET.Sdk.Files
{
    [Serializable]
    public class FileNotFoundOnDeviceException : FilesException
    {
        public FileNotFoundOnDeviceException(string filename) : base($"The file '{filename}' was not found on the device")
        {
        }
    }
}
