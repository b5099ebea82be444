/*
 * Immutable free-text setting with a lock flag; any string is kept as given, and a null or missing
 * isLocked becomes false.
 */
using Newtonsoft.Json;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.Settings;

public class StringSetting : IStringSetting, ILockableSetting
{
    [JsonConstructor]
    public StringSetting(string value, bool? isLocked)
    {
        Value = value;
        IsLocked = isLocked == true;
    }

    public StringSetting(string value) : this(value, default(bool?))
    {
    }
    public string Value { get; }
    public bool IsLocked { get; }
}
