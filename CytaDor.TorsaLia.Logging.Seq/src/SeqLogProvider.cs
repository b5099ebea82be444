/*
 * Adds a Serilog Seq sink when a Seq URL setting is present; otherwise it returns the logger
 * configuration unchanged.
 */
using alroZa.Core.Logging;
using alroZa.Core.Settings;
using Serilog;

namespace CytaDor.TorsaLia.Logging.Seq;

internal class SeqLogProvider : ILogSinkProviderGlobal
{
    private readonly ISettings _settings;

    public SeqLogProvider(ISettings settings)
    {
        _settings = settings;
    }

    public LoggerConfiguration ConfigureSinks(LoggerConfiguration logConfig, ILogSinkProviderGlobalSettings logSettings)
    {
        string seqUrl = _settings.GetOptionalSetting("CytaDor.TorsaLia.Seq.Url");

        // A null or empty URL skips Seq without an error, so other sinks keep working.
        if (string.IsNullOrEmpty(seqUrl))
        {
            return logConfig;
        }

        return logConfig.WriteTo.Seq(seqUrl);
    }
}
