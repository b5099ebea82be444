/*
 * Code-behind for the Ethernet connection page, which binds the injected view model as the page's
 * data context.
 */
using System.Windows.Controls;
using LottieSharp.WPF;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConnectEthernet;

public partial class ConnectEthernetPage : Page
{
	public ConnectEthernetPage(ConnectEthernetViewModel viewModel)
	{
		InitializeComponent();
		DataContext = viewModel;
	}
}
