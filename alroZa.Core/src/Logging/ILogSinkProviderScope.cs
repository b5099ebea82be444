/*
 * Same shape as the global sink contract, but takes ILogSinkProviderScopeSettings instead.
 */
using alroZa.Core.IoC;
using Serilog;

namespace alroZa.Core.Logging
{
    [RegisterMultipleImplementationsInIoc]
    public interface ILogSinkProviderScope
    {
        LoggerConfiguration ConfigureSinks(LoggerConfiguration logConfig, ILogSinkProviderScopeSettings logSettings);
    }
}
