/*
 * Immutable int setting with a lock flag; unlike the other settings, both constructor arguments
 * are required, non-nullable values.
 */
namespace CytaDor.TorsaLia.DeviceModels.Contracts.Settings;

public class NumberSetting : INumberSetting, ILockableSetting
{
    public NumberSetting(int value, bool isLocked)
    {
        Value = value;
        IsLocked = isLocked;
    }
    public int Value { get; }
    public bool IsLocked { get; }
}
