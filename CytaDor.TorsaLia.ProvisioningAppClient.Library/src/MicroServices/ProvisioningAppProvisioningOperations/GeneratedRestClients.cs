/*
 * Plain data classes that Json.NET maps to and from the provisioning operations service's JSON
 * bodies: certificate details, a token result, client version information, log events, device
 * descriptions with firmware, room-name validation, and room-join and device-claim payloads. Each
 * property is bound to a camelCase key. Required.Always makes deserialization throw when that key
 * is absent or null, while Required.Default lets it be missing and leaves the property at its
 * default. NullValueHandling.Ignore leaves null optional values out of written JSON. Enum
 * properties travel as member names through StringEnumConverter, and Device nests a Firmware that
 * ClaimDeviceRequest in turn wraps.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class EmbeddedCertificateResponse 
    {
        
        /// <summary>
        /// Example: '-----BEGIN CERTIFICATE-----\nMIIC4DCCAciAwIBAgIJAJC1HiIAZAiIMA0GCSqGSIb3DQEBCwUAMBYxFDASBgNV\nBAMMC0FSTSBUZXN0IENBMB4XDTE3MDYyMDE0MjI0NloXDTI3MDYxODE0MjI0Nlow\nFjEUMBIGA1UEAwwLQVJNIFRlc3QgQ0EwggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAw\nggEKAoIBAQDFngM5CRw+OvSN/mKKzKfrMHR3R24jFMg0sIQ/Q+ONTaQ4kp50pFr7\nGkN6xR6NS9ogWKQnqhD9KELXWVDQV1T8xhc9GD0ns1IdyYz3v9JrIJnC3BwJ0pXX\nD8yJ7gFvul5QOIUk6F7GFefUFnvOtl1OABaKbqq/QrY7FWabulWYmSUS3uiuApEb\nd/Ie2inF8gcADUAmNm4ALV7/Rily2Hl8KMQVsb7m6Dp2XkiOh+ja0Yrbr6E4o1H6\nmipKhfpE1GJ3S8tt7WHj73D1RQPMhpLJW/8+Ti7KbOFyjqapAs+lxwX/zYHeRvVJ\nmDgyn0g1qL/W4ASf+Jb0cEwXQawW+rNdAgMBAAGjUzBRMB0GA1UdDgQWBBSBJtFU\nLq8wjg3PPFeM42FxNycAATAfBgNVHSMEGDAWgBSBJtFULq8wjg3PPFeM42FxNycA\nATAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4IBAQAy7Pypy8PU2f9l\nRgUHYd3WFkXoGYLNTmdRvJaE1XODA8dSQOxcNwkQA8mzm3rRJpuVkHQBqd6lvg+0\nzDUs4wzYuJ7RueWKcK14H1bWgqKmJTLsYIhSgybzMNFpShieVxBOcRGrK5EOMNsa\nAV8UTmapMGV1g28wK4ZQ3YiVMXt7oHaEJ+fRwfB8PXpomgYi2yKDq37HBn+twiIC\nhk9btLHwMhENpb279kSH6uXriSMlLEB9DYsLQmq/j0dUI0yzp3fzjvB31Bp4nYpK\nLhDDfevsDlVSvzDaDd/S6xWZP3Q0UAGkzkybKMeu0WaL6diTlFuqsEVMBMdRKS5h\nGl5bV+gZ\n-----END CERTIFICATE-----\n'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceCertificate", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceCertificate { get; set; }
    
        /// <summary>
        /// Example: '001AA71E7'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dpsIdScope", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DpsIdScope { get; set; }
    
        /// <summary>
        /// Example: 'AAA001'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceId { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CreateTokenResponse 
    {
        
        /// <summary>
        /// Example: '842e9231-a86c-4413-aa63-ed1b2df5c4b4'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("tenantId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TenantId { get; set; }
    
        /// <summary>
        /// Example: 'Fenlario'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("organizationName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OrganizationName { get; set; }
    
        /// <summary>
        /// Optional under Required.Default, like TenantId, OrganizationName and JwtToken around it.
        /// A response without "roomName" still deserializes and leaves this null, so any reader of
        /// these four strings has to handle null. When one of them is null on write, its key is
        /// dropped rather than written as null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("roomName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RoomName { get; set; }
    
        /// <summary>
        /// Nothing in this class ties JwtToken to IsCodeValid. A body such as {"isCodeValid":true}
        /// deserializes with JwtToken null. Writing that object back leaves the "jwtToken" key out
        /// entirely because of NullValueHandling.Ignore.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("jwtToken", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JwtToken { get; set; }
    
        /// <summary>
        /// The only member of this class that must be present. A body lacking "isCodeValid", or
        /// carrying null for it, makes deserialization throw. {"isCodeValid":false} on its own is
        /// accepted and yields every other property null. Because it is a non-nullable bool, an
        /// instance built in code without setting it sends false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isCodeValid", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsCodeValid { get; set; }
    
        /// <summary>
        /// Nullable, so an absent "errorCode" leaves null instead of the enum's zero value and is
        /// not mistaken for a real code. StringEnumConverter reads member names (integers are also
        /// accepted), so {"errorCode":"X"} fills this only if X names an ErrorCodes member. An
        /// unknown name makes deserialization of the whole response throw. On write, the member
        /// name is emitted rather than its number.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("errorCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ErrorCodes? ErrorCode { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ClientConfigurationResponse 
    {
        
        /// <summary>
        /// Example: '1.1.1.0'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("currentVersion", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CurrentVersion { get; set; }
    
        /// <summary>
        /// Example: '1.1.1.2'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("latestVersion", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LatestVersion { get; set; }
    
        /// <summary>
        /// Example: 'false'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isCurrentVersionDeprecated", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsCurrentVersionDeprecated { get; set; }
    
        /// <summary>
        /// Example: 'true'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isNewerVersionAvailable", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsNewerVersionAvailable { get; set; }
    
        /// <summary>
        /// Example: 'www.somedomain.com/download/CytaDorTorsaLiaProvisioningInstaller_1.1.1.2.exe'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("latestVersionDownloadLink", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LatestVersionDownloadLink { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ClientLogEvent 
    {
        
        /// <summary>
        /// Example: '2021-07-04T08:00:03.9827474Z'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("timestamp", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Timestamp { get; set; }
    
        /// <summary>
        /// Example: 'Information'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("level", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public MinimumLogLevel Level { get; set; }
    
        /// <summary>
        /// Example: 'test text removeme!'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("messageTemplate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MessageTemplate { get; set; }
    
        /// <summary>
        /// Example: 'Test text removeme!'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("renderedMessage", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RenderedMessage { get; set; }
    
        /// <summary>
        /// Example: 'this is an exception'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("exception", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Exception { get; set; }
    
        /// <summary>
        /// Example: '{}'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("properties", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IReadOnlyDictionary<string, object> Properties { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Device 
    {
        
        /// <summary>
        /// Example: 'Speak 710 USB'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceName", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceName { get; set; }
    
        /// <summary>
        /// Example: 'AA001AAA001'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceId { get; set; }
    
        /// <summary>
        /// Example: '42313'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("productId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ProductId { get; set; }
    
        /// <summary>
        /// Example: 'USB-A'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("variant", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Variant { get; set; }
    
        /// <summary>
        /// Example: 'S2_0107_101217_0000_0002'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("serialNumber", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SerialNumber { get; set; }
    
        /// <summary>
        /// Example: 'TLS'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("eapMethod", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EapMethod { get; set; }
    
        /// <summary>
        /// Example: 'X509'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("authenticationMethod", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AuthenticationMethod { get; set; }
    
        /// <summary>
        /// Example: '1ac780e5fc28bd3acb499c602596d15aea88a6b4cbf67203242615f5ffb2c2c0'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("proxyHash", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProxyHash { get; set; }
    
        /// <summary>
        /// Example: 'false'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ethernetEnabled", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool EthernetEnabled { get; set; }
    
        /// <summary>
        /// Example: '192.168.1.123'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ipAddress", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IpAddress { get; set; }
    
        /// <summary>
        /// Example: 'true'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("connected", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Connected { get; set; }
    
        /// <summary>
        /// Initialized with an empty Firmware, so a Device built in code never writes a null
        /// firmware. Version and Updating are both null and are ignored when null, so a new Device
        /// writes "firmware":{}. On read the key is still required: JSON without "firmware", or
        /// with null for it, throws even though the initializer has already supplied an instance.
        /// Under default serializer settings, Json.NET fills that existing Firmware instance
        /// instead of replacing it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("firmware", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Firmware Firmware { get; set; } = new Firmware();
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Firmware 
    {
        
        /// <summary>
        /// Example: '1.0.0'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("version", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Version { get; set; }
    
        /// <summary>
        /// Example: 'false'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("updating", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Updating { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ValidateMeetingRoomNameResponse 
    {
        
        /// <summary>
        /// Required and non-nullable. {"isValid":true} is a complete, readable body, while one
        /// missing "isValid" or setting it to null throws on deserialization. An instance built in
        /// code without setting it sends false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isValid", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsValid { get; set; }
    
        /// <summary>
        /// Optional error detail, null when the service omits "error". Like ErrorCode in
        /// CreateTokenResponse, it is read and written as an ErrorCodes member name, and an
        /// unrecognized name fails deserialization of the whole response. Nothing in this class
        /// enforces that Error is set only when IsValid is false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("error", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ErrorCodes? Error { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class JoinMeetingRoomByNameRequest 
    {
        
        /// <summary>
        /// All seven properties of this class are Required.Always, so reading JSON that lacks any
        /// one of these keys, or has one of them null, throws. Several fields mirror Device but
        /// under different keys: the value Device holds as SerialNumber ("serialNumber") goes under
        /// "deviceSerialNumber" here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("roomName", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RoomName { get; set; }
    
        /// <summary>
        /// Example: 'AA001AAA001'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceId { get; set; }
    
        /// <summary>
        /// Example: 'S2_0107_101217_0000_0002'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceSerialNumber", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceSerialNumber { get; set; }
    
        /// <summary>
        /// Example: '42313'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("productId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ProductId { get; set; }
    
        /// <summary>
        /// Example: 'USB-A'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("variant", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Variant { get; set; }
    
        /// <summary>
        /// Example: 'Example device name'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceName", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceName { get; set; }
    
        /// <summary>
        /// A non-nullable enum, so an instance whose RoomType is never assigned still sends
        /// default(RoomType), the value zero. StringEnumConverter writes and reads it by member
        /// name, and a name outside RoomType fails deserialization.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("roomType", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public RoomType RoomType { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <remarks>
    /// Generated with microservice client generator 3.1.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class SimpleDeviceResponse 
    {
        
        /// <summary>
        /// Example: 'AA001AAA001'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("deviceId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceId { get; set; }
    
        /// <summary>
        /// Example: 'S2_0107_101217_0000_0002'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("serialNumber", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SerialNumber { get; set; }
    
    }
}

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations {
    using System = global::System;

    /// <summary>
    /// Wraps a single Device under the "device" key, giving {"device":{...}}, and all of Device's
    /// own Required.Always rules apply to the nested object. Unlike the other classes it sets no
    /// NullValueHandling. The key is still required, so reading a body without "device", or with
    /// null for it, throws.
    /// </summary>
    public class ClaimDeviceRequest 
    {
        
        /// <summary>
        /// The device to mark as claimed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("device", Required = Newtonsoft.Json.Required.Always)]
        public Device Device { get; set; }
    
    }
}
