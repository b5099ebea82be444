/*
 * Asks the NTP server at the given URI for the time; the result may be null.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

public interface INetworkTimeService
{
    Task<DateTime?> GetNetworkTime(string ntpServerUri);
}
