using System;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Files
{
    [Serializable]
    public class FilesException : FenlarioException
    {
        /// <summary>
        /// Base exception for failures in device file operations.
        /// </summary>
        public FilesException(string message) : base(message)
        {
        }
    }
}
