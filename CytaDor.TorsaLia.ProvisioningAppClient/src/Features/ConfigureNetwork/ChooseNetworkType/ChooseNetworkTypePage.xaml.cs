/*
 * Builds the page's XAML content, then binds it to the view model passed in by its caller.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ChooseNetworkType;

public partial class ChooseNetworkTypePage : Page
{
    public ChooseNetworkTypePage(ChooseNetworkTypeViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
