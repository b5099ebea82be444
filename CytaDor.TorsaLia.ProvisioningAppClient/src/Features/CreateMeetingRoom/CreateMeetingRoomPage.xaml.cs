/*
 * WPF page that shows its XAML bound to the injected view model, set as DataContext.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.CreateMeetingRoom;

public partial class CreateMeetingRoomPage : Page
{
    public CreateMeetingRoomPage(CreateMeetingRoomViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
