namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts
{
    /// <summary>
    ///     Ethernet configuration
    /// </summary>
    /// <param name="IpAddress">IP address</param>
    /// <param name="Connected">Ethernet connection state</param>
    /// <param name="EapMethod">EAP method</param>
    /// <param name="AuthenticationMethod">Authentication method</param>
    public record EthernetParameters(string IpAddress, bool Connected, string EapMethod, string AuthenticationMethod);
}
