/*
 * Lists the screens of device connection, with Default as the zero value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectDevice;

public enum ConnectDeviceViewState
{
    Default,
    ConnectDevice,
    DeviceDetected
}
