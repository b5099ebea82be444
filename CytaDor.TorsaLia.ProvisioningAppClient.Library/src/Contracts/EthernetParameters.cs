namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

/// <summary>
///     Ethernet configuration
/// </summary>
public record EthernetParameters
{
    /// <param name="ipAddress">IP address</param>
    /// <param name="connected">Ethernet connection state</param>
    /// <param name="eap">EAP method</param>
    /// <param name="authenticationMethod">Authentication method</param>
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
