using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Interaction logic for SecurityWarningControl.xaml
/// </summary>
public partial class SecurityWarningControl : UserControl
{    
    /// <summary>
    /// This control has no properties of its own; all of its content comes from the markup loaded
    /// here.
    /// </summary>
    public SecurityWarningControl() => InitializeComponent();
}
