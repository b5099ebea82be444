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
        System.Threading.Tasks.Task<IdentityProvider> IdentityProvider_GetIdentityProviderAsync(string identityProviderSchemeName);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<IdentityProvider> IdentityProvider_GetIdentityProviderAsync(string identityProviderSchemeName, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<IdentityProviderSelector> IdentityProvider_GetIdentityProviderSelectorAsync();

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<IdentityProviderSelector> IdentityProvider_GetIdentityProviderSelectorAsync(System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserInfo> UserInfo_GetUserInfoAsync();

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserInfo> UserInfo_GetUserInfoAsync(System.Threading.CancellationToken cancellationToken);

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

        /// <summary>
        /// Get the definition of the enterprise API by the given API title.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionAsync(string apiTitle, string version);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionAsync(string apiTitle, string version, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get the definition of the public API for the Postman import function.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionForPostmanAsync(string apiTitle);

        /// <summary>
        /// Get the definition of the public API for the Postman import function.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionForPostmanAsync(string apiTitle, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title and the given operation tags (with group names in request body).
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionWithGroupNamesFromBodyAsync(ApiGroupNames group);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title and the given operation tags (with group names in request body).
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionWithGroupNamesFromBodyAsync(ApiGroupNames group, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title and the given operation tags (with group names in request query).
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionWithGroupNamesFromQueryAsync(System.Collections.Generic.IEnumerable<string> groupNames, string version, bool? includeSecurityInfo, string apiTitle);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title and the given operation tags (with group names in request query).
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionWithGroupNamesFromQueryAsync(System.Collections.Generic.IEnumerable<string> groupNames, string version, bool? includeSecurityInfo, string apiTitle, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionForInternalApiAsync(string apiTitle, bool? includeSecurityInfo);

        /// <summary>
        /// Get the definition of the enterprise API by the given API title.
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> OpenApi_GetOpenApiDefinitionForInternalApiAsync(string apiTitle, bool? includeSecurityInfo, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserAuthenticationInfo> Authentication_GetMyAuthenticationInfoAsync();

        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserAuthenticationInfo> Authentication_GetMyAuthenticationInfoAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get permissions for current user
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PermissionInfo>> Authorization_GetMyPermissionsAsync();

        /// <summary>
        /// Get permissions for current user
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Newtonsoft.Json.JsonException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PermissionInfo>> Authorization_GetMyPermissionsAsync(System.Threading.CancellationToken cancellationToken);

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
