/*
 * Groups the string constants in the Azure namespace: a client role name, a device-created change
 * type, an installer blob name and folder, a version key and a meeting-room session queue name.
 */
namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Azure;

public static class Constants
{
    public const string ProvisioningAppClientRole = "ProvisioningAppClientRole";
    public const string ChangeTypeForDeviceCreated = "Created";

    public const string BlobName = "TorsaLiaProvisioning.Installer.msi";
    public const string BlobFolder = "provisioningappinstaller/latest";

    public const string VersionKey = "version";
    public const string DeviceCreated = "Device_created";
    public const string MeetingRoomAppSessionQueue = "meetingroomappsessionqueue";
}
