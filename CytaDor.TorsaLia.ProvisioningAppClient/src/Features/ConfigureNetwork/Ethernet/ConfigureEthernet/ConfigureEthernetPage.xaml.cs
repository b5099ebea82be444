/*
 * Code-behind for a WPF page that builds its XAML content and binds it to the injected
 * ConfigureEthernetViewModel as data context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConfigureEthernet;

public partial class ConfigureEthernetPage : Page
{
    public ConfigureEthernetPage(ConfigureEthernetViewModel viewModel)
    {
        this.InitializeComponent();
        DataContext = viewModel;
    }
}
