/*
 * WPF page that takes its view model through the constructor and binds it as the page's data
 * context.
 */
using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.ConfigureWifi;

public partial class ConfigureWifiPage : Page
{
    public ConfigureWifiPage(ConfigureWifiViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the page's XAML resolve against this view model.
        DataContext = viewModel;
    }
}
