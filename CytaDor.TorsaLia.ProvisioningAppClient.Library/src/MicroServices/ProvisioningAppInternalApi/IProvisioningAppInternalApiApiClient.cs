using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Json;
using Newtonsoft.Json;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppInternalApi
{
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    #pragma warning disable 1591

    /// <summary>
    /// Define an internal interface to hide so internal functionality is not shown in open api documentation
    /// </summary>
    public partial interface IProvisioningAppInternalApiApiClient
    {

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> SignalR_GetClientAccessTokenAsync(string userId);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> SignalR_GetClientAccessTokenAsync(string userId, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> SignalR_GetClientUrlAsync();

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> SignalR_GetClientUrlAsync(System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> FeatureFlag_GetActiveFeatureFlagsAsync();

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> FeatureFlag_GetActiveFeatureFlagsAsync(System.Threading.CancellationToken cancellationToken);

    }

}

#pragma warning restore  1591
#pragma warning restore  1573
#pragma warning restore  472
#pragma warning restore  114
#pragma warning restore  108
