/*
 * Exposes a log source name that may be null.
 */
namespace alroZa.Core.Logging;

internal interface ICodeSpecifiedLogSettings
{
    string? LogSourceName { get; }
}
