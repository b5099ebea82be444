namespace alroZa.RestClient.ClientGenerator;

/// <summary>
/// Binds a generated client to a message sender and to the name of the rest service it calls.
/// </summary>
public class RestClientApiConfiguration
{
    public RestClientApiConfiguration(IGeneratedRestClientMessageSender messageSender, string restServiceName)
    {
        MessageSender = messageSender;
        RestServiceName = restServiceName;
    }

    public IGeneratedRestClientMessageSender MessageSender { get; }

    public string RestServiceName { get; }
}
