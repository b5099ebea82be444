/*
 * Holds an optional firmware version string and a tri-state updating flag (true, false or null).
 */
namespace CytaDor.TorsaLia.DeviceModels.Contracts.Devices;

public class Firmware
{
    public string? Version { get; set; }
    public bool? Updating { get; set; }
}
