using CommunityToolkit.Mvvm.ComponentModel;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone;

/// <summary>
/// Declared so that the page table and the navigation compile; its behaviour is not written yet.
/// </summary>
public partial class TimeZoneViewModel : ObservableObject
{
}
