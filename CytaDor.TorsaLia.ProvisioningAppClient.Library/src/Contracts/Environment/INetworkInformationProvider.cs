/*
 * Exposes host identity and network details: machine, user and domain names, every IP address with
 * one of them picked as primary, and a single MAC address.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Environment
{
    public interface INetworkInformationProvider
    {
        string                        MachineName      { get; }
        string                        UserName         { get; }
        string                        DomainName       { get; }
        IReadOnlyList<string> IpAddresses { get; }
        string                        PrimaryIpAddress { get; }
        string                        MacAddress       { get; }
    }
}
