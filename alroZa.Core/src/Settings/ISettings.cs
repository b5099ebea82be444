/*
 * Typed lookup of settings by key, with IServiceNameProvider declared alongside for the service
 * name. Each value type gets three forms: required, optional returning null, and optional taking a
 * fallback, e.g. GetOptionalIntSetting("Retries", 3) supplies 3 as the fallback. Enum getters
 * require struct enums, which makes the nullable TEnum? form valid.
 */
using System;

namespace alroZa.Core.Settings
{
    public interface IServiceNameProvider
    {
        string ServiceName { get; }
    }

    public interface ISettings
    {
        string GetSetting(string key);
        string? GetOptionalSetting(string key);
        string? GetOptionalSetting(string key, string? defaultValue);

        int GetIntSetting(string key);
        int? GetOptionalIntSetting(string key);
        int GetOptionalIntSetting(string key, int defaultValue);

        double GetDoubleSetting(string key);
        double? GetOptionalDoubleSetting(string key);
        double GetOptionalDoubleSetting(string key, double defaultValue);

        bool GetBoolSetting(string key);
        bool? GetOptionalBoolSetting(string key);
        bool GetOptionalBoolSetting(string key, bool defaultValue);

        TEnum GetEnumSetting<TEnum>(string key) where TEnum : struct, Enum;
        TEnum? GetOptionalEnumSetting<TEnum>(string key) where TEnum : struct, Enum;
        TEnum GetOptionalEnumSetting<TEnum>(string key, TEnum defaultValue) where TEnum : struct, Enum;
    }

}
