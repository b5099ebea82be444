namespace alroZa.Core.Logging;

/// <summary>
/// Property names and values shared by the logging code.
/// </summary>
internal static class LogConstants
{
    public const string PropertyName_EventProperties = "EventProperties";
    public const string PropertyName_LogType = "LogType";
    public const string PropertyValue_EventLogType = "Event";

    // shares prefix with scope context properties to allow prefix filtering
    public static readonly string PropertyName_ScopeCorrelationId = ScopeContext.ScopeContext.ScopePropertyPrefix + "correlationid";
}
