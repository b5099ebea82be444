/*
 * Fetches an access token from an Azure AD B2C tenant with the resource-owner password grant. It
 * posts the user name, the password, the client id and a scope derived from the application id URI
 * to the tenant's token endpoint for the given policy. It then returns access_token from the JSON
 * reply. A non-success status, or a reply without a token, is logged with its body and raised as
 * an unauthorized exception. Nothing is cached, so every call makes a request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using alroZa.Core.Exceptions;
using alroZa.Core.Logging;
using Newtonsoft.Json;

namespace alroZa.RestClient.B2C;

internal class AzureB2CAccessTokenProvider : IAzureB2CAccessTokenProvider
{
    private static readonly System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient();
    private readonly ILog _log;

    public AzureB2CAccessTokenProvider(ILog log)
    {
        _log = log;
    }

    public async Task<string> GetAccessTokenAsync(string tenant,
        string clientId,
        Uri applicationIdUri,
        string policy,
        string username,
        string password)
    {
        var resourceName = $"{applicationIdUri}/user_impersonation";

        // The policy is escaped with Uri.EscapeDataString because it goes into the query string.
        // The tenant is inserted unescaped into both the host and the path.
        var requestUrl =
            $"https://{tenant}.b2clogin.com/{tenant}.onmicrosoft.com/oauth2/v2.0/token?p={Uri.EscapeDataString(policy)}";

        var formData = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("username", username),
            new KeyValuePair<string, string>("password", password),
            new KeyValuePair<string, string>("client_id", clientId),
            new KeyValuePair<string, string>("grant_type", "password"),
            new KeyValuePair<string, string>("scope", $"openid {resourceName}"),
            new KeyValuePair<string, string>("response_type", "token id_token")
        };

        var httpRequestMessage = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, requestUrl)
        {
            Content = new System.Net.Http.FormUrlEncodedContent(formData)
        };

        // Sent on one HttpClient that all instances of this class share.
        var response = await _httpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
        var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

        if (!response.IsSuccessStatusCode)
        {
            _log
                .ForContext("responseBody", responseContent)
                .Warning("Error when getting token from AzureB2C. StatusCode: {statusCode}", response.StatusCode);
            throw ExceptionFactory.Unauthorized();
        }

        var azureB2CAuthToken = JsonConvert.DeserializeObject<AzureB2CAuthToken>(responseContent);
        if (azureB2CAuthToken == null || azureB2CAuthToken.AccessToken == null)
        {
            _log
                .ForContext("responseBody", responseContent)
                .Warning("Error when getting token from AzureB2C. StatusCode: {statusCode}", response.StatusCode);
            throw ExceptionFactory.Unauthorized();
        }

        return azureB2CAuthToken.AccessToken;
    }
}
