using alroZa.Core.IoC;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.Settings;

/// <summary>
/// These interfaces carry DoNotRegisterInIoc from alroZa.Core because they describe data objects,
/// not services.
/// </summary>
[DoNotRegisterInIoc]
public interface ILockableSetting
{
    /// <summary>
    /// Shared by every setting type, so callers can check locking without knowing the value kind.
    /// </summary>
    bool IsLocked { get; }
}

[DoNotRegisterInIoc]
public interface INumberSetting
{
    int Value { get; }
}

[DoNotRegisterInIoc]
public interface IOnOffSetting
{
    bool IsOn { get; }
}

[DoNotRegisterInIoc]
public interface IStringListSetting
{
    string Selected { get; }
}

[DoNotRegisterInIoc]
public interface IStringSetting
{
    string Value { get; }
}
