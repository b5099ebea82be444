using System.Text;
using Newtonsoft.Json;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Json;

/// <summary>
/// Request and response bodies of the generated REST clients, written and read with the JSON
/// attributes of their models.
/// </summary>
public static class JsonBody
{
    public static HttpContent Create(object value) =>
        new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");

    public static async Task<T> ReadAsync<T>(HttpContent content, CancellationToken cancellationToken) =>
        JsonConvert.DeserializeObject<T>(await content.ReadAsStringAsync(cancellationToken))!;
}
