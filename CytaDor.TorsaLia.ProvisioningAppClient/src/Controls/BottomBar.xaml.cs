using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls
{
    /// <summary>
    /// Interaction logic for BottomBar.xaml
    /// </summary>
    public partial class BottomBar : UserControl
    {
        /// <summary>
        /// Loads the layout defined in BottomBar.xaml.
        /// </summary>
        public BottomBar()
        {
            InitializeComponent();
        }
    }
}
