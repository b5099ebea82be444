/*
 * Hosts the time zone page, taking its view model through the constructor and setting it as the
 * DataContext the XAML bindings read.
 */
using System.Windows.Controls;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone;
/// <summary>
/// Interaction logic for TimeZonePage.xaml
/// </summary>
public partial class TimeZonePage : Page
{

    public TimeZonePage(TimeZoneViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
