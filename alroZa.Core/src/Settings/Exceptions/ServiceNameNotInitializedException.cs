/*
 * Exception type signalling that a service name was not set; only this assembly can construct it.
 */
using JetBrains.Annotations;

namespace alroZa.Core.Settings.Exceptions;

[PublicAPI]
public class ServiceNameNotInitializedException : Exception
{
    internal ServiceNameNotInitializedException()
    {
    }
}
