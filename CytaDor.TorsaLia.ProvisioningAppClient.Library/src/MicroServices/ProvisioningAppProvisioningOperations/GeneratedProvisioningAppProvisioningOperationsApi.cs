using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Json;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations
{
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    #pragma warning disable 1591

    public partial interface IProvisioningAppProvisioningOperationsApiClient
    {
        /// <summary>
        /// Log client frontend &amp; Fenlario-SDK errors to the backend for troubleshooting
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> ClientLog_LogEventsAsync(System.IO.Stream stream, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the certificate for the given device serial number in case the model is supported
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EmbeddedCertificateResponse> Certificate_GetDeviceCertificateAsync(string serialNumber);

        /// <summary>
        /// Returns the certificate for the given device serial number in case the model is supported
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EmbeddedCertificateResponse> Certificate_GetDeviceCertificateAsync(string serialNumber, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Returns client access token for a given provisioning code
        /// </summary>
        /// <remarks>
        /// Code expires and is removed based on time and connected devices count. Possible validation errors cause slightly delayed response in order to make brute force guessing unfeasible.
        /// </remarks>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<CreateTokenResponse> ClientAccess_GetTokenAsync(string code);

        /// <summary>
        /// Returns client access token for a given provisioning code
        /// </summary>
        /// <remarks>
        /// Code expires and is removed based on time and connected devices count. Possible validation errors cause slightly delayed response in order to make brute force guessing unfeasible.
        /// </remarks>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<CreateTokenResponse> ClientAccess_GetTokenAsync(string code, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get client configuration
        /// </summary>
        /// <remarks>
        /// Get the client configuration to be used during the provisioning flow. Supported VersionIds is ProvisioningApp/v1.0 
        /// </remarks>
        /// <returns>Found. The response contains a configuration for the requested VersionId.</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClientConfigurationResponse> ClientConfiguration_GetClientConfigurationAsync(string versionId);

        /// <summary>
        /// Get client configuration
        /// </summary>
        /// <remarks>
        /// Get the client configuration to be used during the provisioning flow. Supported VersionIds is ProvisioningApp/v1.0 
        /// </remarks>
        /// <returns>Found. The response contains a configuration for the requested VersionId.</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClientConfigurationResponse> ClientConfiguration_GetClientConfigurationAsync(string versionId, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Log client frontend &amp; Fenlario-SDK errors to the backend for troubleshooting
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ClientLog_LogEventsAsync(System.Collections.Generic.IEnumerable<ClientLogEvent> events);

        /// <summary>
        /// Log client frontend &amp; Fenlario-SDK errors to the backend for troubleshooting
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ClientLog_LogEventsAsync(System.Collections.Generic.IEnumerable<ClientLogEvent> events, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Set claimed to true for given device (if provisioning is configured to auto enroll)
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task Device_ClaimDeviceAsync(ClaimDeviceRequest claimDeviceRequest);

        /// <summary>
        /// Set claimed to true for given device (if provisioning is configured to auto enroll)
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task Device_ClaimDeviceAsync(ClaimDeviceRequest claimDeviceRequest, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Returns true if device in provisioning database, false otherwise.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> Device_GetDeviceExistsAsync(string id);

        /// <summary>
        /// Returns true if device in provisioning database, false otherwise.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> Device_GetDeviceExistsAsync(string id, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Validate meeting room name is available
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ValidateMeetingRoomNameResponse> MeetingRoom_ValidateMeetingRoomNameIsAvailableAsync(string name);

        /// <summary>
        /// Validate meeting room name is available
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ValidateMeetingRoomNameResponse> MeetingRoom_ValidateMeetingRoomNameIsAvailableAsync(string name, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// DEPRECATED - Use /api/MeetingRooms/{id}/devices API instead
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task MeetingRoom_JoinMeetingRoomAsync(JoinMeetingRoomByNameRequest request);

        /// <summary>
        /// DEPRECATED - Use /api/MeetingRooms/{id}/devices API instead
        /// </summary>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task MeetingRoom_JoinMeetingRoomAsync(JoinMeetingRoomByNameRequest request, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// DEPRECATED - Use /api/MeetingRooms/{id}/devices API instead
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SimpleDeviceResponse>> MeetingRoom_DevicesInMeetingRoomAsync(string roomName);

        /// <summary>
        /// DEPRECATED - Use /api/MeetingRooms/{id}/devices API instead
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SimpleDeviceResponse>> MeetingRoom_DevicesInMeetingRoomAsync(string roomName, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ErrorCodes
    {

        [System.Runtime.Serialization.EnumMember(Value = @"None")]
        None = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"ApplicationAlreadyRunning")]
        ApplicationAlreadyRunning = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"ApplicationDeprecated")]
        ApplicationDeprecated = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"ApplicationUpdateAvailable")]
        ApplicationUpdateAvailable = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"ProvisioningCodeNotFound")]
        ProvisioningCodeNotFound = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"ProvisioningCodeExpired")]
        ProvisioningCodeExpired = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"ProvisioningCodeInvalid")]
        ProvisioningCodeInvalid = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"OrganizationReachedDeviceLimit")]
        OrganizationReachedDeviceLimit = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"UnsupportedFirmwareVersion")]
        UnsupportedFirmwareVersion = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"DeviceDisconnected")]
        DeviceDisconnected = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"MeetingRoomNameExists")]
        MeetingRoomNameExists = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"MeetingRoomNameTooLong")]
        MeetingRoomNameTooLong = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"FirmwareUpdateFailed")]
        FirmwareUpdateFailed = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"FirmwareUpdateFailedDownloadError")]
        FirmwareUpdateFailedDownloadError = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"FirmwareUpdateFailedUnknownFWUError")]
        FirmwareUpdateFailedUnknownFWUError = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"UnknownEnrollmentError")]
        UnknownEnrollmentError = 15,

        [System.Runtime.Serialization.EnumMember(Value = @"UnknownNetworkError")]
        UnknownNetworkError = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"UnknownError")]
        UnknownError = 17,

    }

    public enum RoomType
    {

        [System.Runtime.Serialization.EnumMember(Value = @"BYOD")]
        BYOD = 0,

    }

    public enum MinimumLogLevel
    {

        [System.Runtime.Serialization.EnumMember(Value = @"Verbose")]
        Verbose = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Debug")]
        Debug = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Information")]
        Information = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Warning")]
        Warning = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"Error")]
        Error = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"Fatal")]
        Fatal = 5,

    }

}

#pragma warning restore  1591
#pragma warning restore  1573
#pragma warning restore  472
#pragma warning restore  114
#pragma warning restore  108
