/*
 * Holds an access token string with its expiry time, both settable after construction.
 */
using System;

namespace alroZa.RestClient.AzureActiveDirectory;

class AzureActiveDirectoryAccessToken
{
    public AzureActiveDirectoryAccessToken(string accessToken, DateTimeOffset expiresOn)
    {
        AccessToken = accessToken;
        ExpiresOn = expiresOn;
    }

    public string AccessToken { get; set; }
    public DateTimeOffset ExpiresOn { get; set; }
}
