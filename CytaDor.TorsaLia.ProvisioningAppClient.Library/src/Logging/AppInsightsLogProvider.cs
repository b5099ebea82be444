/*
 * Adds a durable HTTP sink to Serilog that buffers log events in daily rolling files under the
 * local application data folder and ships them in batches through the injected HTTP client. Each
 * event is tagged with the client instance id and the app version. The instance id is read once in
 * the constructor and kept for the provider's lifetime. The buffer file name includes the
 * environment name, so each environment keeps its own buffer.
 */
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Sinks.Http;
using System;
using System.IO;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Logging
{
    [RegisterAsGlobalSingleton]
    public class AppInsightsLogProvider : ILogSinkProviderGlobal
    {
        /// <summary>
        /// Built again on each access from the current user's local application data folder; the
        /// buffer files are written below it.
        /// </summary>
        public string LogsFolder => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"Fenlario\TorsaLiaProvisioning\Logs");
        //Max Size in Bytes will let through
        private readonly long _limitLogSize = 10485760; // 10 MB
        private readonly string _instanceId;
        private readonly ISerilogHttpClient _serilogHttpClient;
        private readonly IProvisioningAppClientSettings _settings;
        /// <summary>
        /// Initiates a new instance of <see cref="AppInsightsLogProvider" />
        /// </summary>
        /// <param name="serilogHttpClient"><see cref="ISerilogHttpClient" /></param>
        /// <param name="clientInstanceIdService"><see cref="IClientInstanceIdService" /></param>
        /// <param name="settings"><see cref="IProvisioningAppClientSettings"/></param>
        public AppInsightsLogProvider(ISerilogHttpClient serilogHttpClient, IClientInstanceIdService clientInstanceIdService, IProvisioningAppClientSettings settings)
        {
            _serilogHttpClient = serilogHttpClient;
            // Checked here because the instance id is fetched immediately and cached, not read
            // again when sinks are configured.
            ArgumentNullException.ThrowIfNull(clientInstanceIdService);
            _instanceId = clientInstanceIdService.GetInstanceId();
            _settings = settings;
        }

        /// <inheritdoc />
        public LoggerConfiguration ConfigureSinks(LoggerConfiguration logConfig, ILogSinkProviderGlobalSettings logSettings)
        {
            ArgumentNullException.ThrowIfNull(logConfig);

            var environmentName = _settings.EnvironmentName;

            // Base name for the buffer files, e.g. with environment "Prod" they start with
            // ...\Logs\Buffer-Prod, and the sink derives the daily file names from it.
            var bufferPath = Path.Combine(LogsFolder, $"Buffer-{environmentName}");
            // The request URI is empty because SerilogHttpClient ignores it and posts through the
            // app service. At most two buffer files of up to 10 MB each are kept, a batch holds at
            // most 1000 events, shipping runs every LogsShippingPeriod, and the remaining events
            // are flushed when the logger closes.
            logConfig.
                Enrich.WithProperty("TorsaLiaClientId", _instanceId).
                Enrich.WithProperty("TorsaLiaClientVersion", _settings.ProvisioningAppVersion.ToString()).
                WriteTo.DurableHttpUsingTimeRolledBuffers(string.Empty, //no path in url
                bufferBaseFileName: bufferPath,
                bufferRollingInterval: BufferRollingInterval.Day,
                bufferFileSizeLimitBytes: _limitLogSize,
                bufferFileShared: false,
                retainedBufferFileCountLimit: 2,
                logEventsInBatchLimit: 1000,
                period: Constants.LogsShippingPeriod,
                flushOnClose: true,
                textFormatter: null,
                batchFormatter: null,
                levelSwitch: null,
                httpClient: _serilogHttpClient);
            return logConfig;
        }
    }
}
