/*
 * Holds the access_token field read from a B2C token JSON reply.
 */
using Newtonsoft.Json;

namespace alroZa.RestClient.B2C;

internal class AzureB2CAuthToken
{
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }
}
