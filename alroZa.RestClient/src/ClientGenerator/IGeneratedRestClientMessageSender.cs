namespace alroZa.RestClient.ClientGenerator;

/// <summary>
/// What generated REST clients send through: a request they built, to the rest service of the given
/// name, which adds its base URI, authentication and headers.
/// </summary>
public interface IGeneratedRestClientMessageSender
{
    Task<HttpResponseMessage> SendAsync(string restServiceName, HttpRequestMessage request, CancellationToken cancellationToken);
}
