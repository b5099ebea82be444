using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.LinkDeviceToRoom;

/// <summary>
/// Interaction logic for LinkDeviceToRoomPage.xaml
/// </summary>
public partial class LinkDeviceToRoomPage : Page
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LinkDeviceToRoomPage"/> class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    public LinkDeviceToRoomPage(LinkDeviceToRoomViewModel viewModel)
    {
        InitializeComponent();
        // The page binds its Loaded, Unloaded and Next commands to this view model, so it is set
        // right after the XAML is built.
        DataContext = viewModel;
    }
}
