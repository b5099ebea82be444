/*
 * Declares the logging contract used across the code: paired overloads for each Serilog level,
 * with and without an exception, plus property binding, named custom events, timed operations and
 * a level check. The template methods carry Serilog's MessageTemplateFormatMethod attribute naming
 * their template parameter, so template analyzers can match placeholders against the params
 * values.
 */
using alroZa.Core.IoC;
using Serilog;
using Serilog.Context;
using Serilog.Events;
using System;

namespace alroZa.Core.Logging
{
    public interface ILog
    {
        /// <summary>
        /// Returns an ILog so binding and logging chain, e.g. ForContext("OrderId",
        /// 42).Information("Saved"); with destructureObjects true a complex value is captured by
        /// its structure rather than its string form.
        /// </summary>
        ILog ForContext(string propertyName, object value, bool destructureObjects = false);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Verbose(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Verbose(Exception exception, string messageTemplate, params object[] propertyValues);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Debug(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Debug(Exception exception, string messageTemplate, params object[] propertyValues);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Information(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Information(Exception exception, string messageTemplate, params object[] propertyValues);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Warning(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Warning(Exception exception, string messageTemplate, params object[] propertyValues);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Error(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Error(Exception exception, string messageTemplate, params object[] propertyValues);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Fatal(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void Fatal(Exception exception, string messageTemplate, params object[] propertyValues);

        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        void CustomEvent(string name, object properties);

        /// <summary>
        /// Returns an ITimingLog whose StopTiming ends the measured span; this overload takes no
        /// level, while the next names one explicitly.
        /// </summary>
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        ITimingLog StartTiming(string messageTemplate, params object[] propertyValues);
        [Serilog.Core.MessageTemplateFormatMethod("messageTemplate")]
        ITimingLog StartTiming(LogEventLevel level, string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Lets callers skip building costly property values when that level is not enabled.
        /// </summary>
        bool IsEnabled(LogEventLevel level);
    }
}
