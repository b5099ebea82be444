/*
 * Selects a time zone element: the default form, the offset or the place.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters;

public enum EnumTimeZoneElement
{
    Default,
    Offset,
    Place
}
