/*
 * Lists the login kinds the network analytics methods accept.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

public enum NetworkLoginType
{
    None = 0,
    Password = 1,
    Certificate = 2
}
