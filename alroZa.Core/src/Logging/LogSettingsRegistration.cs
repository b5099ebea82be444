/*
 * Registers settings built from the log source name as the ICodeSpecifiedLogSettings instance. The
 * container factory passes the service name here.
 */
using alroZa.Core.IoC;

namespace alroZa.Core.Logging;

internal static class LogSettingsRegistration
{
    public static void Register(string logSourceName, AlrozaServiceCollection container)
    {
        ArgumentNullException.ThrowIfNull(logSourceName, nameof(logSourceName));
        ArgumentNullException.ThrowIfNull(container, nameof(container));

        container.RegisterInstance<ICodeSpecifiedLogSettings>(new CodeSpecifiedLogSettings(logSourceName));
    }
}
