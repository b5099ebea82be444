namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

public record EthernetParameters
{
    public EthernetParameters(string ipAddress, bool connected, string eap, string authenticationMethod)
    {
        IpAddress = ipAddress;
        Connected = connected;
        Eap = eap;
        AuthenticationMethod = authenticationMethod;
    }

    /// <summary>
    ///     IP address
    /// </summary>
    public string? IpAddress { get; }

    /// <summary>
    ///     Connected or not
    /// </summary>
    public bool Connected { get; }

    /// <summary>
    ///     Eap Method
    /// </summary>
    public string Eap { get; }

    /// <summary>
    ///     Authentication method.
    /// </summary>
    public string? AuthenticationMethod { get; }
}
