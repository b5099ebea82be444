/*
 * Exposes logging settings read from ISettings under keys of the form
 * "alroZa.Core.Logging.<Name>", for example "alroZa.Core.Logging.LogLevel".
 */
using alroZa.Core.Settings;

namespace alroZa.Core.Logging;

internal class LogSettings : ILogSettings
{
    /// <summary>
    /// Read again on every property access, with nothing cached. Only LogLevel passes a fallback,
    /// "Information", which matches the default GetLogLevel uses.
    /// </summary>
    private readonly ISettings _settings;

    public LogSettings(ISettings settings)
    {
        _settings = settings;
    }

    /// <inheritdoc />
    public string? LogSourceNamePostfix =>
        _settings.GetOptionalSetting($"alroZa.Core.{nameof(Logging)}.{nameof(LogSourceNamePostfix)}");

    /// <inheritdoc />
    public string LogLevel =>
        _settings.GetOptionalSetting($"alroZa.Core.{nameof(Logging)}.{nameof(LogLevel)}", "Information");

    /// <inheritdoc />
    public string? Environment =>
        _settings.GetOptionalSetting($"alroZa.Core.{nameof(Logging)}.{nameof(Environment)}");

    /// <inheritdoc />
    public string? EnvironmentType =>
        _settings.GetOptionalSetting($"alroZa.Core.{nameof(Logging)}.{nameof(EnvironmentType)}");

    /// <inheritdoc />
    public string? Location =>
        _settings.GetOptionalSetting($"alroZa.Core.{nameof(Logging)}.{nameof(Location)}");
}
