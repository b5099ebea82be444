/*
 * Code-behind for a user control; its constructor only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls
{
    /// <summary>
    /// Interaction logic for ContentBackground.xaml
    /// </summary>
    public partial class ContentBackground : UserControl
    {
        public ContentBackground()
        {
            InitializeComponent();
        }
    }
}
