using CommunityToolkit.Mvvm.ComponentModel;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.UploadCertificate;

/// <summary>
/// Declared so that the page table and the navigation compile; its behaviour is not written yet.
/// </summary>
public partial class UploadCertificateViewModel : ObservableObject
{
}
