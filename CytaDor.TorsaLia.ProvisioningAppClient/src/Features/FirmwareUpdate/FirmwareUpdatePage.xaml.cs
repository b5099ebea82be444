/*
 * WPF page for firmware updates; its XAML bindings resolve against the injected view model.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.FirmwareUpdate;

public partial class FirmwareUpdatePage : Page
{
    public FirmwareUpdatePage(FirmwareUpdateViewModel viewModel)
    {
        InitializeComponent();
        this.DataContext = viewModel;
    }
}
