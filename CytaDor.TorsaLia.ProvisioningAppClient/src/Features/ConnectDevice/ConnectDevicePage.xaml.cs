/*
 * Page that sets the injected ConnectDeviceViewModel as the DataContext of its XAML.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectDevice;

public partial class ConnectDevicePage : Page
{
    public ConnectDevicePage(ConnectDeviceViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
