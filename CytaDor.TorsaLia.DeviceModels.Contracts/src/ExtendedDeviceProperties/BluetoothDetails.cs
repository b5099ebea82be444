/*
 * Holds a device's primary Bluetooth address and an optional sequence of paired-device entries.
 */
namespace CytaDor.TorsaLia.DeviceModels.Contracts.ExtendedDeviceProperties;
public class BluetoothDetails
{
    public string? PrimaryBluetoothAddress { get; set; }
    public IEnumerable<PairedBluetoothDeviceDetails>? PairedDevices { get; set; }
}
