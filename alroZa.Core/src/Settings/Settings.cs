/*
 * Reads typed settings through the reader, in three forms per type: required (throws when absent),
 * optional (null when absent) and optional with a default. The typed getters treat a null, empty
 * or whitespace-only value as absent. GetSetting treats only null or empty as absent, so
 * whitespace counts as present there and then fails to parse. Numbers parse with invariant
 * culture, so "1.5" is valid and "1,5" is not.
 */
using System.Globalization;

namespace alroZa.Core.Settings;

internal class Settings : ISettings
{
    private readonly ISettingsReader _reader;

    public Settings(ISettingsReader reader)
    {
        _reader = reader;
    }

    public string? GetOptionalSetting(string key)
    {
        return _reader.GetOptionalSetting(key);
    }

    public string GetSetting(string key)
    {
        var value = GetOptionalSetting(key);
        // A whitespace value such as " " passes this check and is returned as is.
        if (string.IsNullOrEmpty(value))
            throw new ArgumentException("No value found for setting: " + key);

        return value;
    }

    public string GetOptionalSetting(string key, string defaultValue)
    {
        var value = GetOptionalSetting(key);
        // Unlike GetSetting, whitespace counts as missing here, so " " yields the default.
        if (string.IsNullOrWhiteSpace(value))
            return defaultValue;

        return value;
    }

    public int GetIntSetting(string key)
    {
        var settingValue = GetSetting(key);
        return ParseInt(settingValue);
    }

    public int? GetOptionalIntSetting(string key)
    {
        var settingValue = GetOptionalSetting(key);
        if (string.IsNullOrWhiteSpace(settingValue))
            return null;
        return ParseInt(settingValue);
    }

    public int GetOptionalIntSetting(string key, int defaultValue)
    {
        // The default is used only when the setting is absent; a value that fails to parse still
        // throws.
        return GetOptionalIntSetting(key) ?? defaultValue;
    }

    public double GetDoubleSetting(string key)
    {
        var settingValue = GetSetting(key);
        return ParseDouble(settingValue);
    }

    public double? GetOptionalDoubleSetting(string key)
    {
        var settingValue = GetOptionalSetting(key);
        if (string.IsNullOrWhiteSpace(settingValue))
            return null;
        return ParseDouble(settingValue);
    }

    public double GetOptionalDoubleSetting(string key, double defaultValue)
    {
        return GetOptionalDoubleSetting(key) ?? defaultValue;
    }

    public bool GetBoolSetting(string key)
    {
        var settingValue = GetSetting(key);
        return ParseBool(settingValue);
    }

    public bool? GetOptionalBoolSetting(string key)
    {
        var settingValue = GetOptionalSetting(key);
        if (string.IsNullOrWhiteSpace(settingValue))
            return null;
        return ParseBool(settingValue);
    }

    public bool GetOptionalBoolSetting(string key, bool defaultValue)
    {
        return GetOptionalBoolSetting(key) ?? defaultValue;
    }

    public TEnum GetEnumSetting<TEnum>(string key) where TEnum : struct, Enum
    {
        var value = GetSetting(key);
        return ParseEnum<TEnum>(key, value);
    }

    public TEnum? GetOptionalEnumSetting<TEnum>(string key) where TEnum : struct, Enum
    {
        var value = GetOptionalSetting(key);
        if (string.IsNullOrWhiteSpace(value))
            return null;

        return ParseEnum<TEnum>(key, value);
    }

    public TEnum GetOptionalEnumSetting<TEnum>(string key, TEnum defaultValue) where TEnum : struct, Enum
    {
        return GetOptionalEnumSetting<TEnum>(key) ?? defaultValue;
    }

    private static double ParseDouble(string settingValue)
    {
        // Throws FormatException for text that is not a number.
        return double.Parse(settingValue, CultureInfo.InvariantCulture);
    }

    private static int ParseInt(string settingValue)
    {
        // Non-numeric text throws FormatException and values beyond the int range throw
        // OverflowException, e.g. "3000000000".
        return int.Parse(settingValue, CultureInfo.InvariantCulture);
    }

    private static bool ParseBool(string value)
    {
        // Accepts only "true" or "false" in any casing, with surrounding whitespace allowed; "1"
        // or "yes" throw FormatException.
        return bool.Parse(value);
    }

    private static TEnum ParseEnum<TEnum>(string key, string value) where TEnum : struct, Enum
    {
        // Matches names case-sensitively and also accepts numeric text, e.g. "7" parses even if no
        // member has value 7.
        var enumValue = Enum.Parse<TEnum>(value);
        // Catches values that parsed but match no single member, such as "7" above or a
        // comma-combined "A, B", and reports them against the setting key.
        if (!Enum.IsDefined(typeof(TEnum), enumValue))
            throw new ArgumentOutOfRangeException(key, value, $"{value} is not a known enum value");

        return enumValue;
    }
}
