using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Json;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.GlobalModelServiceFirmware
{
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    #pragma warning disable 1591

    public partial interface IGlobalModelServiceFirmwareApiClient
    {
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PublicFirmwareReleaseResponse>> FirmwareRelease_PublicFirmwareReleasesAsync(int productId);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PublicFirmwareReleaseResponse>> FirmwareRelease_PublicFirmwareReleasesAsync(int productId, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get all public firmware releases
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PublicFirmwareReleaseResponse2>> FirmwareReleasesPublic_PublicFirmwareReleasesAsync(int productId, int? vendorId);

        /// <summary>
        /// Get all public firmware releases
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PublicFirmwareReleaseResponse2>> FirmwareReleasesPublic_PublicFirmwareReleasesAsync(int productId, int? vendorId, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<DownloadFirmwareReleaseResponse> FirmwareReleasesPublic_GetFirmwareReleaseDownloadLinkAsync(int productId, string firmwareVersion, int? vendorId);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<DownloadFirmwareReleaseResponse> FirmwareReleasesPublic_GetFirmwareReleaseDownloadLinkAsync(int productId, string firmwareVersion, int? vendorId, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum OperatingSystem2
    {

        [System.Runtime.Serialization.EnumMember(Value = @"iOS")]
        IOS = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Android")]
        Android = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Windows")]
        Windows = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Linux")]
        Linux = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"All")]
        All = 4,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum TransportType2
    {

        [System.Runtime.Serialization.EnumMember(Value = @"BLEGATT")]
        BLEGATT = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"BluetoothClassicSPP")]
        BluetoothClassicSPP = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"BluetoothDongle")]
        BluetoothDongle = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"USB")]
        USB = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"All")]
        All = 4,

    }

}

#pragma warning restore  1591
#pragma warning restore  1573
#pragma warning restore  472
#pragma warning restore  114
#pragma warning restore  108
