/*
 * Hosts the NTP server entry view and gives its XAML bindings the injected view model through
 * DataContext.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.ConfigureNtp;

public partial class ConfigureNtpPage : Page
{
    public ConfigureNtpPage(ConfigureNtpViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
