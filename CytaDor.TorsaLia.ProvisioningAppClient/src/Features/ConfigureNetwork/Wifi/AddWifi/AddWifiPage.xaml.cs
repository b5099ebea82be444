/*
 * Code-behind for a WPF page that builds the page's XAML-defined content and binds it to the
 * injected AddWifiViewModel, which holds all of the page's behavior.
 */
using System.Windows.Controls;
using CytaDor.TorsaLia.ProvisioningAppClient.Controls;
using Fenlario.NET.Sdk.Networking.Status;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using System.Windows;
using CytaDor.TorsaLia.ProvisioningAppClient.Extensions;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.AddWifi;

/// <summary>
/// Interaction logic for AddWifiPage.xaml
/// </summary>
public partial class AddWifiPage : Page
{
    public AddWifiPage(AddWifiViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
