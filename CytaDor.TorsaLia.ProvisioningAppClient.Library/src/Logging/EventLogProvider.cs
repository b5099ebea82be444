/*
 * Writes log events to the Windows event log under the TorsaLia log and ProvisioningApp source,
 * keeping only the message and exception text.
 */
using alroZa.Core.Logging;
using Serilog;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Logging
{
    public class EventLogProvider : ILogSinkProviderGlobal
    {
        private const string EventLogName = "TorsaLia";
        private const string EventLogSource = "ProvisioningApp";
        public LoggerConfiguration ConfigureSinks([NotNull] LoggerConfiguration logConfig, ILogSinkProviderGlobalSettings logSettings)
        {
            // With manageEventSource false, the sink does not create or register the event source
            // itself.
            return logConfig.WriteTo.EventLog(
                                source: EventLogSource,
                                eventLogName: EventLogName,
                                manageEventSource: false,
                                outputTemplate: "{Message}{NewLine}{Exception}",
                                formatProvider: CultureInfo.InvariantCulture);
        }
    }
}
