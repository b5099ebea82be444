/*
 * Page whose XAML binds to the DownloadCertificateViewModel handed in, set as its data context.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.DownloadCertificate;

public partial class DownloadCertificatePage : Page
{
    public DownloadCertificatePage(DownloadCertificateViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
