/*
 * Page whose XAML binds to the UploadCertificateViewModel given, set as data context.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.UploadCertificate;

public partial class UploadCertificatePage : Page
{
    public UploadCertificatePage(UploadCertificateViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
