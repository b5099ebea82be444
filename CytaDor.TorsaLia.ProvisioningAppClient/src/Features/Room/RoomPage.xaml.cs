/*
 * Page whose XAML binds to the RoomViewModel given as data context.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.Room;

public partial class RoomPage : Page
{
    public RoomPage(RoomViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
