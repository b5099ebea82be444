/*
 * Contract for attaching sinks to a Serilog LoggerConfiguration using source name, environment and
 * level.
 */
using alroZa.Core.IoC;
using Serilog;

namespace alroZa.Core.Logging
{
    [RegisterMultipleImplementationsInIoc]
    public interface ILogSinkProviderGlobal
    {
        LoggerConfiguration ConfigureSinks(LoggerConfiguration logConfig, ILogSinkProviderGlobalSettings logSettings);
    }
}
