/*
 * Holds the log source name passed in at construction and exposes it unchanged; it is built by
 * hand because it is kept out of IoC registration.
 */
using alroZa.Core.IoC;

namespace alroZa.Core.Logging;

[DoNotRegisterInIoc]
internal class CodeSpecifiedLogSettings : ICodeSpecifiedLogSettings
{
    public CodeSpecifiedLogSettings(string logSourceName)
    {
        LogSourceName = logSourceName;
    }

    public string LogSourceName { get; }
}
