/*
 * Hosts the clock page and binds it to the view model it is given.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.Clock;

public partial class ClockPage : Page
{
    public ClockPage(ClockViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
