/*
 * Raw string lookup by key, plus every key sharing a prefix with its possibly null value.
 */
using System.Collections.Generic;

namespace alroZa.Core.Settings
{
    public interface ISettingsReader
    {
        string GetOptionalSetting(string key);

        IReadOnlyCollection<(string key, string? value)> GetSettingsStartingWith(string prefix);
    }
}
