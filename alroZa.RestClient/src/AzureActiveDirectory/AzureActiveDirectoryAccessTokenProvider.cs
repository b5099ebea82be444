/*
 * Obtains client-credentials access tokens from an Azure Active Directory token endpoint and
 * caches them by client details. A call first checks a static cache that every instance shares and
 * returns a stored token that is still more than ten minutes from expiry. Otherwise it posts the
 * client id, the secret and the target resource as form data, deserializes the JSON reply and
 * stores the new token. A failed request, or a reply with no token, is logged with its body and
 * raised as an unauthorized exception.
 */
using alroZa.Core.Exceptions;
using alroZa.Core.Logging;
using alroZa.Core.Time;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace alroZa.RestClient.AzureActiveDirectory;

internal class AzureActiveDirectoryAccessTokenProvider : IAzureActiveDirectoryAccessTokenProvider
{
    /// <summary>
    /// Static, so cached tokens are shared by all provider instances. The key is a value built from
    /// all five arguments. The concurrent dictionary lets parallel callers read and write without
    /// extra locking.
    /// </summary>
    private static readonly ConcurrentDictionary<AzureActiveDirectoryClientInfo, AzureActiveDirectoryAccessToken>
        _azureActiveDirectoryAccessTokens;

    /// <summary>
    /// One HttpClient for the whole process, reused by every token request from this class.
    /// </summary>
    private static readonly HttpClient _httpClient;

    private readonly ITimeService _timeService;
    private readonly ILog _log;

    static AzureActiveDirectoryAccessTokenProvider()
    {
        _httpClient = new HttpClient();
        _azureActiveDirectoryAccessTokens =
            new ConcurrentDictionary<AzureActiveDirectoryClientInfo, AzureActiveDirectoryAccessToken>();
    }

    public AzureActiveDirectoryAccessTokenProvider(ITimeService timeService, ILog log)
    {
        _timeService = timeService;
        _log = log;
    }

    public async Task<string> GetAccessTokenForAzureActiveDirectoryAsync(string azureActiveDirectoryHost,
        string azureActiveDirectoryDomain, string targetApplicationId, string clientApplicationId,
        string clientApplicationSecret)
    {
        var azureActiveDirectoryClientInfo = new AzureActiveDirectoryClientInfo(
            azureActiveDirectoryHost,
            azureActiveDirectoryDomain,
            targetApplicationId,
            clientApplicationId,
            clientApplicationSecret
        );

        if (_azureActiveDirectoryAccessTokens.TryGetValue(azureActiveDirectoryClientInfo, out var accessToken))
        {
            // A cached token within ten minutes of expiry falls through and a fresh one is
            // requested. The stale entry stays in the cache until it is replaced below.
            if (NotExpiringSoon(accessToken))
            {
                return accessToken.AccessToken;
            }
        }

        // Builds https with the given host and the path {domain}/oauth2/token.
        var authenticationUriBuilder = new UriBuilder
        {
            Scheme = "https",
            Host = azureActiveDirectoryHost,
            Path = $"{azureActiveDirectoryDomain}/oauth2/token"
        };


        var formData = new List<KeyValuePair<string, string>>();
        formData.Add(new KeyValuePair<string, string>("resource", targetApplicationId));
        formData.Add(new KeyValuePair<string, string>("client_id", clientApplicationId));
        formData.Add(new KeyValuePair<string, string>("client_secret", clientApplicationSecret));
        formData.Add(new KeyValuePair<string, string>("grant_type", "client_credentials"));

        var response = await _httpClient.PostAsync(authenticationUriBuilder.Uri, new FormUrlEncodedContent(formData));
        var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

        if (!response.IsSuccessStatusCode)
        {
            _log
                .ForContext("responseBody", responseContent)
                .Warning("Error when getting token from AzureActiveDirectory. StatusCode: {statusCode}", response.StatusCode);
            throw ExceptionFactory.Unauthorized();
        }

        var azureActiveDirectoryLogOnResult =
            JsonConvert.DeserializeObject<AzureActiveDirectoryLogOnResult>(responseContent);
        // Covers a success reply whose body deserializes to nothing or carries no access token.
        if (azureActiveDirectoryLogOnResult == null || azureActiveDirectoryLogOnResult.AccessToken == null)
        {
            _log
                .ForContext("responseBody", responseContent)
                .Warning("Error when getting token from AzureActiveDirectory. StatusCode: {statusCode}", response.StatusCode);
            throw ExceptionFactory.Unauthorized();
        }

        var newAccessToken = new AzureActiveDirectoryAccessToken(
            azureActiveDirectoryLogOnResult.AccessToken,
            azureActiveDirectoryLogOnResult.ExpiresOn);

        // If another caller stored a still-fresh token for the same key in the meantime, that
        // token wins and is returned; otherwise the new token replaces it. Concurrent misses may
        // each post a request, but only one result stays cached.
        return _azureActiveDirectoryAccessTokens.AddOrUpdate(azureActiveDirectoryClientInfo, newAccessToken,
                (k, oldAccessToken) =>
                {
                    if (NotExpiringSoon(oldAccessToken))
                    {
                        return oldAccessToken;
                    }

                    return newAccessToken;
                })
            .AccessToken;
    }

    private bool NotExpiringSoon(AzureActiveDirectoryAccessToken accessToken)
    {
        // Example: with UtcNow at 12:00, a token expiring at 12:11 counts as fresh. One expiring
        // at 12:10 does not, because the comparison is strict.
        return accessToken.ExpiresOn > _timeService.UtcNow.AddMinutes(10);
    }
}
