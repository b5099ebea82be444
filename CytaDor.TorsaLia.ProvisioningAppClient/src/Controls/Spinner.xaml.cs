using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls
{
    /// <summary>
    /// Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl
    {
        /// <summary>
        /// Register a property for <see cref="IsActive"/> to determine whether the <see cref="Spinner"/> object should be active.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(Spinner), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Spinner"/> object should be active.
        /// </summary>
        public bool IsActive
        {
            // The default is false, so the spinner is inactive until IsActive is set.
            get => (bool)GetValue(IsActiveProperty);
            // The value is only stored here. Any start or stop of the animation is driven by the
            // markup.
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Spinner"/> class.
        /// </summary>
        public Spinner() => InitializeComponent();
    }
}
