namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models
{

    /// <summary>
    /// Device data returned after wifi connection has been detached from device
    /// </summary>
    public record ClientDetachedDevice : ClientDevice
    {

        /// <summary>
        ///     Constructor is filling almost all values with default ones
        /// </summary>
        /// <param name="DeviceName">Name of the device</param>
        /// <param name="DeviceId">ID of the device</param>
        /// <param name="ProductId">Product ID of the device</param>
        /// <param name="SerialNumber">Serial Number of the device (obtained from Fenlario SDK and not from a device directly)></param>
        public ClientDetachedDevice(string DeviceName, string DeviceId, int ProductId, string SerialNumber) : base(DeviceName, DeviceId, ProductId, new CytaDor.TorsaLia.DeviceModels.Contracts.Devices.Firmware(), string.Empty, SerialNumber, "None", "None", null, DateTime.Now, string.Empty)
        {
        }
    }
}
