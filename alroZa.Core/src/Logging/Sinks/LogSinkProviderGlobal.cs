/*
 * Adds a console sink to the logger configuration only in local development, on a build agent or
 * in a container. In any other case the configuration comes back unchanged, with no sink added
 * here.
 */
using System.Globalization;
using alroZa.Core.RuntimeContext;
using Serilog;

namespace alroZa.Core.Logging.Sinks;

internal class LogSinkProviderGlobal : ILogSinkProviderGlobal
{
    private readonly IRuntimeContext _runtimeContext;

    public LogSinkProviderGlobal(IRuntimeContext runtimeContext)
    {
        _runtimeContext = runtimeContext;
    }

    /// <inheritdoc />
    public LoggerConfiguration ConfigureSinks(LoggerConfiguration logConfig, ILogSinkProviderGlobalSettings logSettings)
    {
        ArgumentNullException.ThrowIfNull(logConfig, nameof(logConfig));
        ArgumentNullException.ThrowIfNull(logSettings, nameof(logSettings));

        var isLocalDevelopment = _runtimeContext.IsDevelopment;
        var isRunningOnBuildAgent = _runtimeContext.IsRunningOnBuildAgent;
        // Compared exactly with "true", so values such as "True" or "1" do not count.
        var isRunningInContainer = Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER") == "true";

        // The developer wants console log
        if (isLocalDevelopment
            || isRunningOnBuildAgent
            || isRunningInContainer
        )
        {
            // The level is the sink's minimum, and the invariant culture formats numbers and dates
            // the same way on every machine.
            return logConfig.WriteTo.Console(
                logSettings.LogLevel,
                formatProvider: CultureInfo.InvariantCulture);
        }

        return logConfig;
    }
}
