/*
 * Implements ILog by forwarding every call to whatever logger IGlobalLogger returns at the moment
 * of the call. Logger keeps no logger of its own. Message templates and property values pass
 * through untouched, and the MessageTemplateFormatMethod attributes let Serilog-aware analyzers
 * check each template against its arguments.
 */
using System;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace alroZa.Core.Logging;

/// <inheritdoc />
internal class Logger : ILog
{
    /// <summary>
    /// The only state held; it supplies the logger for each call.
    /// </summary>
    private readonly IGlobalLogger _log;


    /// <summary>
    /// Constructor woth <see cref="IGlobalLogger"/> as parameter. Used for DI
    /// </summary>
    /// <param name="logInternal"></param>
    public Logger(IGlobalLogger logInternal)
    {
        // Stored without a null check, so a null argument fails only at the first log call.
        _log = logInternal;
    }


    /// <inheritdoc />
    public ILog ForContext(string propertyName, object? value, bool destructureObjects = false)
    {
        // Returns the contextual logger built by the underlying ForContext and leaves this
        // instance unchanged, so callers must use the returned ILog. With destructureObjects set
        // to true, a complex value is captured as a structure rather than as its ToString text.
        return _log.GetLogger().ForContext(propertyName, value, destructureObjects);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Verbose(string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Verbose(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Verbose(Exception exception, string messageTemplate, params object[] propertyValues)
    {
        // The exception overloads attach the exception to the event itself, where enrichers such
        // as ExceptionEnricher can read it.
        _log.GetLogger().Verbose(exception, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Debug(string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Debug(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Debug(Exception exception, string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Debug(exception, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Information(string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Information(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Information(Exception exception, string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Information(exception, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Warning(string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Warning(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Warning(Exception exception, string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Warning(exception, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Error(string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Error(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Error(Exception exception, string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Error(exception, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Fatal(string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Fatal(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    [MessageTemplateFormatMethod("messageTemplate")]
    public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues)
    {
        _log.GetLogger().Fatal(exception, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    public void CustomEvent(string name, object? properties)
    {
        // Forwarded as it is; how the name and properties are written is decided by the underlying
        // logger's CustomEvent.
        _log.GetLogger().CustomEvent(name, properties);
    }

    /// <inheritdoc />
    public ITimingLog StartTiming(string messageTemplate, params object[] propertyValues)
    {
        // Returns the timing handle from the underlying logger. The overload below also passes the
        // level on.
        return _log.GetLogger().StartTiming(messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    public ITimingLog StartTiming(LogEventLevel level, string messageTemplate, params object[] propertyValues)
    {
        return _log.GetLogger().StartTiming(level, messageTemplate, propertyValues);
    }

    /// <inheritdoc />
    public bool IsEnabled(LogEventLevel level)
    {
        // Lets callers skip building costly property values when the level would be filtered out.
        return _log.GetLogger().IsEnabled(level);
    }
}
