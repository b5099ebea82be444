using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.GenericError;

/// <summary>
/// Interaction logic for GenericErrorPage.xaml
/// </summary>
public partial class GenericErrorPage : Page
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GenericErrorPage"/> class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    public GenericErrorPage(GenericErrorViewModel viewModel)
    {
        InitializeComponent();
        // The buttons declare no bindings here; the view model is set as the data context for the
        // page.
        DataContext = viewModel;
    }
}
