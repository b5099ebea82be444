using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.Launch;

/// <summary>
/// Interaction logic for LaunchPage.xaml
/// </summary>
public partial class LaunchPage : Page
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LaunchPage"/> class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    public LaunchPage(LaunchViewModel viewModel)
    {
        InitializeComponent();
        // The Loaded and Unloaded triggers in the XAML bind to this view model's commands.
        DataContext = viewModel;
    }
}
