/*
 * Holds only Default (0), so the time zone screen has one state.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone;

public enum TimeZoneViewState
{
    Default
}
