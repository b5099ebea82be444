/*
 * Page that sets the injected SelectWifiViewModel as the DataContext of its XAML.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.SelectWifi;

public partial class SelectWifiPage : Page
{
    public SelectWifiPage(SelectWifiViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
