/*
 * Lists the reasons an IoT connection status can change; each EnumMember attribute fixes the
 * string that a serializer honoring it, such as DataContract serialization, reads or writes for
 * that value.
 */
using System.Runtime.Serialization;

namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Models
{
    public enum IoTConnectionStatusChangeReason
    {
        // https://learn.microsoft.com/en-us/dotnet/api/microsoft.azure.devices.client.connectionstatuschangereason?view=iot-dotnet#fields
        [EnumMember(Value = "Expired_SAS_Token")]
        Expired_SAS_Token = 0,
        /// <summary>
        /// Each EnumMember string equals its member name, so the serialized text and the enum name
        /// stay the same.
        /// </summary>
        [EnumMember(Value = "Device_Disabled")]
        Device_Disabled = 1,
        [EnumMember(Value = "Bad_Credential")]
        Bad_Credential = 2,
        [EnumMember(Value = "Retry_Expired")]
        Retry_Expired = 3,
        [EnumMember(Value = "No_Network")]
        No_Network = 4,
        [EnumMember(Value = "Communication_Error")]
        Communication_Error = 5,
        [EnumMember(Value = "Client_Close")]
        Client_Close = 6,
    }
}
