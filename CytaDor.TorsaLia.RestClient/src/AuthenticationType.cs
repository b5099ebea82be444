/*
 * Names the three token targets whose application ids the settings look up.
 */
namespace CytaDor.TorsaLia.RestClient;

internal enum AuthenticationType
{
    TorsaLia,
    TorsaLiaGlobal,
    TorsaLiaCustomer,
}
