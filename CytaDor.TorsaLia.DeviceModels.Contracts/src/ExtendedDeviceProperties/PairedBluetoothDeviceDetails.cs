/*
 * Holds one paired Bluetooth device's address and name, both optional strings.
 */
namespace CytaDor.TorsaLia.DeviceModels.Contracts.ExtendedDeviceProperties;

public class PairedBluetoothDeviceDetails
{
    public string? BluetoothAddress { get; set; }
    public string? Name { get; set; }
}
