/*
 * WPF page whose code-behind builds its XAML layout and binds it to a supplied view model.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.RoomCompleted;

public partial class RoomCompletedPage : Page
{
    public RoomCompletedPage(RoomCompletedViewModel viewModel)
    {
        InitializeComponent();
        // The page's XAML bindings resolve against this view model.
        DataContext = viewModel;
    }
}
