/*
 * Looks up raw setting strings in the shared configuration from the configuration factory. Keys
 * are tried first with dots replaced by underscores, then in their original form, so one setting
 * can come from either spelling.
 */
using System.Collections.ObjectModel;
using alroZa.Core.Settings.Configuration;

namespace alroZa.Core.Settings;

internal class SettingsReader : ISettingsReader
{
    private readonly IConfigurationFactory _configurationFactory;

    public SettingsReader(IConfigurationFactory configurationFactory)
    {
        _configurationFactory = configurationFactory;
    }

    public string? GetOptionalSetting(string key)
    {
        // "alroZa.Core.IsDevelopment" is tried first as "alroZa_Core_IsDevelopment".
        var applicationSettingsKey = key.Replace(".", "_", StringComparison.OrdinalIgnoreCase);
        var configuration = _configurationFactory.GetConfiguration();
        var value = configuration[applicationSettingsKey];
        // An empty underscored value counts as missing, so the dotted key is consulted before
        // giving up.
        if (string.IsNullOrEmpty(value))
        {
            return configuration[key];
        }

        return value;
    }

    public IReadOnlyCollection<(string, string)> GetSettingsStartingWith(string prefix)
    {
        // Only top-level configuration entries are scanned; the prefix match ignores case, and a
        // section with no value gives an empty string.
        return new ReadOnlyCollection<(string, string)>(
            _configurationFactory.GetConfiguration().GetChildren()
                .Where(w => w.Key.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                .Select(s => (s.Key, s.Value ?? string.Empty))
                .ToList());
    }
}
