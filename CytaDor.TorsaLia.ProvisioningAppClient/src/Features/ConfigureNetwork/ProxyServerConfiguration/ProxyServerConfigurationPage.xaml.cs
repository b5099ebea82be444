/*
 * Page whose XAML binds to the ProxyServerConfigurationViewModel handed in, set as data context.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyServerConfiguration;

public partial class ProxyServerConfigurationPage : Page
{
    public ProxyServerConfigurationPage(ProxyServerConfigurationViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
