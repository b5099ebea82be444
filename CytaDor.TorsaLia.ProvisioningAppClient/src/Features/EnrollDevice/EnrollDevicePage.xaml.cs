/*
 * Shows the device enrollment page and binds it to the view model it is given.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.EnrollDevice;

public partial class EnrollDevicePage : Page
{
    public EnrollDevicePage(EnrollDeviceViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
