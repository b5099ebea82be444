/*
 * Adds two properties to every log event: a fixed client type and the product version of the
 * assembly that contains the SDK's Config type.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using alroZa.Core.IoC;
using alroZa.Core.Logging;

using Fenlario.NET.Sdk.Core;

using Serilog;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Logging;

[RegisterAsGlobalSingleton]
[ExcludeFromCodeCoverage]
internal class LogEnrichProvider : ILogEnrichProviderGlobal
{
    /// <summary>
    /// Configures the specified configuration.
    /// </summary>
    /// <param name="logConfig">The logging configuration.</param>
    /// <returns>
    /// A <see cref="LoggerConfiguration" />.
    /// </returns>
    public LoggerConfiguration Enrich(LoggerConfiguration logConfig)
    {
        // Read from the version resource of the assembly file on disk, so it matches the deployed
        // SDK binary; it is read again each time Enrich runs.
        var fenlarioSdkVersion = FileVersionInfo.GetVersionInfo(typeof(Config).Assembly.Location).ProductVersion;
        return logConfig
                    .Enrich.WithProperty("TorsaLiaClientType", "ProvisioningAppClient")
                    .Enrich.WithProperty("FenlarioSdkVersion", fenlarioSdkVersion);
    }
}
