/*
 * Immutable setting holding one selected option string and a lock flag; a null or missing
 * isLocked, including through the one-argument constructor, is stored as false.
 */
using Newtonsoft.Json;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.Settings;

public class StringListSetting : IStringListSetting, ILockableSetting
{
    [JsonConstructor]
    public StringListSetting(string selected, bool? isLocked)
    {
        Selected = selected;
        IsLocked = isLocked == true;
    }
    public StringListSetting(string selected) : this(selected, default(bool?))
    {
        Selected = selected;
    }
    public string Selected { get; }
    public bool IsLocked { get; }
}
