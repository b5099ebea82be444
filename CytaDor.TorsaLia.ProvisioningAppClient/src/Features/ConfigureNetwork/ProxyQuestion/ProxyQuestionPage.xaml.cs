/*
 * Page whose XAML binds to the ProxyQuestionViewModel given as data context.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyQuestion;

public partial class ProxyQuestionPage : Page
{
    public ProxyQuestionPage(ProxyQuestionViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
