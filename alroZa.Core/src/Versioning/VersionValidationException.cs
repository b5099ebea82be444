/*
 * Exception raised when the version check of referenced assemblies fails.
 */
using System;

namespace alroZa.Core.Versioning;

public class VersionValidationException : Exception
{
    internal VersionValidationException(string error)
        : base(error)
    {
    }
}
