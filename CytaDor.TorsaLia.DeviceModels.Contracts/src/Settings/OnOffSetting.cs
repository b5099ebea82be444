/*
 * Immutable on/off setting with a lock flag; a null or absent isLocked, whether from JSON or the
 * one-argument constructor, becomes false.
 */
using Newtonsoft.Json;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.Settings;

public class OnOffSetting : IOnOffSetting, ILockableSetting
{
    [JsonConstructor]
    public OnOffSetting(bool isOn, bool? isLocked)
    {
        IsOn = isOn;
        IsLocked = isLocked == true;
    }
    
    public OnOffSetting(bool isOn) : this(isOn, default(bool?))
    {
    }

    public bool IsOn { get; }
    public bool IsLocked { get; }
}
