/*
 * Base exception for file operation failures, carrying only a message.
 */
using System;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Files
{
    [Serializable]
    public class FilesException : FenlarioException
    {
        public FilesException(string message) : base(message)
        {
        }
    }
}
