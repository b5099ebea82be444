/*
 * Builds one Serilog logger when constructed and hands it out through an ILog wrapper. The main
 * pipeline takes its minimum level from settings and fixed source, environment and machine
 * properties. Injected sink providers, then enrich providers, each extend the configuration in
 * turn. A separate Error-level logger, fed by self-log sink providers, receives Serilog's internal
 * diagnostics through SelfLog once it exists. The wrapper forwards every level call to Serilog,
 * makes new wrappers for added context, tags custom events, and creates timers that log through
 * the wrapper that started them.
 */
using System.Diagnostics;
using alroZa.Core.IoC;
using Serilog;
using Serilog.Core;
using Serilog.Core.Enrichers;
using Serilog.Debugging;
using Serilog.Events;

namespace alroZa.Core.Logging;

/// <summary>
/// One Serilog pipeline per process; every consumer gets the same wrapper.
/// </summary>
[RegisterAsGlobalSingleton]
internal class GlobalLogger : IGlobalLogger
{
    /// <summary>
    /// Built once, and each GetLogger call returns this instance; ForContext returns new wrappers
    /// and leaves this one unchanged.
    /// </summary>
    private readonly WrapperLogger _wrapperLogger;
    /// <summary>
    /// Null until the constructor assigns it near its end; SelfLog checks for that.
    /// </summary>
    private readonly Serilog.Core.Logger _selfLogger;

    public GlobalLogger(ICodeSpecifiedLogSettings codeTimeLogSettings, ILogSettings logSettings,
        IEnumerable<ILogSinkProviderGlobal> globalSinkProviders,
        IEnumerable<ILogEnrichProviderGlobal> globalLogEnrichProviders, IEnumerable<ISelfLogSinkProvider> selfLogProviders)
    {
        // SelfLog is enabled before _selfLogger exists; the null-conditional in SelfLog drops
        // errors raised during setup.
        ConfigureAndEnableSelfLog();

        // The minimum level is read once here, so later changes to the settings do not change the
        // level of this logger.
        var loggerConfiguration = new LoggerConfiguration()
                .MinimumLevel.Is(logSettings.GetLogLevel())
                .Enrich.FromLogContext()
                .Enrich.With<Enrichers.ExceptionEnricher>()
                .Enrich.With<Enrichers.AggregateExceptionEnricher>()
                .Enrich.With(new PropertyEnricher("LogSourceName", codeTimeLogSettings.LogSourceName + logSettings.LogSourceNamePostfix))
                .Enrich.With(new PropertyEnricher("LogSourceEnvironment", logSettings.Environment))
                .Enrich.With(new PropertyEnricher("LogSourceEnvironmentType", logSettings.EnvironmentType))
                .Enrich.With(new PropertyEnricher("LogSourceLocation", logSettings.Location))
                .Enrich.With(new PropertyEnricher("MachineName", Environment.MachineName))
            ;

        var logSinkProviderListenerSettings = new LogSinkProviderGlobalSettings(codeTimeLogSettings.LogSourceName, logSettings);
        // Sink providers run first, then enrich providers; each gets and returns the configuration
        // so they chain in injection order.
        foreach (var sinkProvider in globalSinkProviders)
        {
            // Whatever a provider returns becomes the configuration the next provider and
            // CreateLogger see.
            loggerConfiguration = sinkProvider.ConfigureSinks(loggerConfiguration, logSinkProviderListenerSettings);
        }

        foreach (var logEnrichProvider in globalLogEnrichProviders)
        {
            // Enrich providers receive the configuration after every sink provider has run.
            loggerConfiguration = logEnrichProvider.Enrich(loggerConfiguration);
        }

        // A separate Error-level logger for Serilog's own failures, so they do not loop back
        // through the main pipeline.
        var selfLoggerConfiguration = new LoggerConfiguration()
                .MinimumLevel.Is(LogEventLevel.Error)
            ;
        // Unlike the main sink settings, these carry no log level, since this logger's level is
        // fixed at Error.
        var selfLogSinkProviderListenerSettings = new SelfLogSinkProviderSettings(codeTimeLogSettings.LogSourceName, logSettings);
        foreach (var sinkProvider in selfLogProviders)
        {
            selfLoggerConfiguration = sinkProvider.ConfigureSinks(selfLoggerConfiguration, selfLogSinkProviderListenerSettings);
        }

        // From this assignment on, SelfLog messages reach this logger as well as Trace, including
        // any raised while the main logger is created below.
        _selfLogger = selfLoggerConfiguration.CreateLogger();

        // Created last, so every sink and enricher added by the providers is part of it.
        _wrapperLogger = new WrapperLogger(loggerConfiguration.CreateLogger());
    }

    public ILog GetLogger()
    {
        return _wrapperLogger;
    }

    private void ConfigureAndEnableSelfLog()
    {
        // SelfLog.Enable sets a process-wide static output, so the most recently constructed
        // instance receives Serilog's diagnostics.
        Serilog.Debugging.SelfLog.Enable(SelfLog);
    }

    /// <summary>
    /// Also writes to Trace so errors are seen when no self-log sink exists.
    /// </summary>
    private void SelfLog(string text)
    {
        // Runs even when _selfLogger is still null, so setup errors are not lost entirely.
        Trace.TraceError("alroZa Self Log: " + text);
        // The text goes into a property under a constant message template, so each event shares
        // one template whatever the error text.
        _selfLogger?.ForContext("SelfLogErrorText", text)
            .Error("Error during logging");
    }

    [DoNotRegisterInIoc]
    private class WrapperLogger : ILog
    {
        /// <summary>
        /// Serilog loggers are not changed by ForContext, so this reference stays the same for the
        /// wrapper's lifetime.
        /// </summary>
        private readonly ILogger _wrapperLogger;

        public WrapperLogger(ILogger logger)
        {
            _wrapperLogger = logger;
        }

        public ILog ForContext(string propertyName, object value, bool destructureObjects = false)
        {
            // Serilog returns a new logger with the added property; wrapping it keeps callers on
            // ILog. With destructureObjects true the value is captured as a structure rather than
            // as its ToString text.
            return new WrapperLogger(_wrapperLogger.ForContext(propertyName, value, destructureObjects));
        }

        #region verbose

        public void Verbose(string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Verbose(messageTemplate, propertyValues);
        }

        public void Verbose(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Verbose(exception, messageTemplate, propertyValues);
        }

        #endregion

        #region debug

        public void Debug(string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Debug(messageTemplate, propertyValues);
        }

        public void Debug(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Debug(exception, messageTemplate, propertyValues);
        }

        #endregion

        #region information

        /// <summary>
        /// Marks messageTemplate for template analyzers, which can then check placeholders against
        /// the arguments.
        /// </summary>
        [MessageTemplateFormatMethod("messageTemplate")]
        public void Information(string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Information(messageTemplate, propertyValues);
        }

        [MessageTemplateFormatMethod("messageTemplate")]
        public void Information(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Information(exception, messageTemplate, propertyValues);
        }

        #endregion

        #region warning

        [MessageTemplateFormatMethod("messageTemplate")]
        public void Warning(string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Warning(messageTemplate, propertyValues);
        }

        public void Warning(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Warning(exception, messageTemplate, propertyValues);
        }

        #endregion

        #region error

        public void Error(string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Error(messageTemplate, propertyValues);
        }

        public void Error(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Error(exception, messageTemplate, propertyValues);
        }

        #endregion

        #region fatal

        public void Fatal(string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Fatal(messageTemplate, propertyValues);
        }

        public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _wrapperLogger.Fatal(exception, messageTemplate, propertyValues);
        }

        #endregion

        #region custom log

        /// <summary>
        /// Logged at Information with LogType "Event"; the properties are destructured into a
        /// structured object.
        /// </summary>
        public void CustomEvent(string name, object properties)
        {
            // The name is used as the message template, so braces in it are parsed as
            // placeholders; the two ForContext calls build short-lived wrappers that carry the
            // type and properties.
            this.ForContext(LogConstants.PropertyName_LogType, LogConstants.PropertyValue_EventLogType)
                .ForContext(LogConstants.PropertyName_EventProperties, properties, destructureObjects: true)
                .Information(name);
        }

        #endregion

        #region timer

#pragma warning disable CA2254
        /// <summary>
        /// Timings default to Debug level.
        /// </summary>
        public ITimingLog StartTiming(string messageTemplate, params object[] propertyValues)
        {
            // Passing this makes the timing entry carry every context property added to this
            // wrapper.
            return new TimingLog(this, LogEventLevel.Debug, messageTemplate, propertyValues);
        }

        public ITimingLog StartTiming(LogEventLevel level, string messageTemplate, params object[] propertyValues)
        {
            return new TimingLog(this, level, messageTemplate, propertyValues);
        }

        /// <summary>
        /// Lets callers skip building costly log arguments when the level would be dropped anyway.
        /// </summary>
        public bool IsEnabled(LogEventLevel level)
        {
            return _wrapperLogger.IsEnabled(level);
        }
#pragma warning restore CA2254

        #endregion
    }

    /// <summary>
    /// Given to sink providers; LogLevel calls GetLogLevel on each read, while the pipeline's
    /// minimum level was fixed at construction.
    /// </summary>
    private class LogSinkProviderGlobalSettings : ILogSinkProviderGlobalSettings
    {
        private readonly ILogSettings _logSettings;

        public LogSinkProviderGlobalSettings(string logSourceName, ILogSettings logSettings)
        {
            _logSettings = logSettings;
            LogSourceName = logSourceName;
        }

        public string LogSourceName { get; }

        public string Environment => _logSettings.Environment;

        public LogEventLevel LogLevel => _logSettings.GetLogLevel();
    }

    /// <summary>
    /// Given to self-log sink providers; it exposes only the source name and environment.
    /// </summary>
    private class SelfLogSinkProviderSettings : ISelfLogSinkProviderSettings
    {
        private readonly ILogSettings _logSettings;

        public SelfLogSinkProviderSettings(string logSourceName, ILogSettings logSettings)
        {
            _logSettings = logSettings;
            LogSourceName = logSourceName;
        }

        public string LogSourceName { get; }
        public string Environment => _logSettings.Environment;
    }

    /// <summary>
    /// Measures from construction to StopTiming and logs once with the elapsed time appended.
    /// </summary>
    private class TimingLog : ITimingLog
    {
        private readonly ILog _log;
        private readonly string _messageTemplate;
        private readonly LogEventLevel _logLevel;
        /// <summary>
        /// Stored as given; the elapsed time is appended to a copy at stop, so this array is not
        /// changed.
        /// </summary>
        private readonly object[] _propertyValues;
        private readonly Stopwatch _stopwatch;
        /// <summary>
        /// Set only after a successful Log, so if logging throws, a later StopTiming call can still
        /// log.
        /// </summary>
        private bool _isStopped;

        public TimingLog(ILog log, LogEventLevel logLevel, string messageTemplate, params object[] propertyValues)
        {
            _log = log;
            _logLevel = logLevel;
            _messageTemplate = messageTemplate;
            _propertyValues = propertyValues;
            _isStopped = false;
            // Started after the fields are set, so only the caller's work between construction and
            // StopTiming is measured.
            _stopwatch = Stopwatch.StartNew();
        }

        public void StopTiming()
        {
            // The stopwatch stops even on a second call, before the check throws.
            _stopwatch.Stop();

            if (_isStopped)
                throw new InvalidOperationException("Cannot stop the timer multiple times since it would create ambiguous timing results");

            // Double braces yield a literal "{timingDurationInMs}" placeholder bound to the last
            // added value; 1234.6 ms logs as 1235.
            var messageTemplate = _messageTemplate + $" ({{timingDurationInMs}} ms)";
            // Template "Load {Id}" with values [7] becomes "Load {Id} ({timingDurationInMs} ms)"
            // with [7, 1235]; placeholders bind by position, so the duration lands on the new
            // placeholder only when the original values match the original placeholders one for
            // one.
            Log(messageTemplate,
                _propertyValues.Concat(new object[] { (int)Math.Round(_stopwatch.Elapsed.TotalMilliseconds) }).ToArray());

            _isStopped = true;
        }

        private void Log(string messageTemplate, params object[] propertyValues)
        {
            // Sends the entry through the matching ILog method, so it is filtered by the wrapper's
            // minimum level like any direct call.
            switch (_logLevel)
            {
                case LogEventLevel.Verbose:
                    _log.Verbose(messageTemplate, propertyValues);
                    break;
                case LogEventLevel.Debug:
                    _log.Debug(messageTemplate, propertyValues);
                    break;
                case LogEventLevel.Information:
                    _log.Information(messageTemplate, propertyValues);
                    break;
                case LogEventLevel.Warning:
                    _log.Warning(messageTemplate, propertyValues);
                    break;
                case LogEventLevel.Error:
                    _log.Error(messageTemplate, propertyValues);
                    break;
                case LogEventLevel.Fatal:
                    _log.Fatal(messageTemplate, propertyValues);
                    break;
                // Levels outside the known set fall back to Debug.
                default:
                    _log.Debug(messageTemplate, propertyValues);
                    break;
            }
        }
    }
}
