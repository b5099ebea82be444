using Serilog.Core;

namespace alroZa.Core.Logging.Enrichers;

/// <summary>
/// Adds the current scope's properties to log events; pushed onto Serilog's LogContext per scope.
/// </summary>
internal interface IScopeLogEventEnricher : ILogEventEnricher
{
}
