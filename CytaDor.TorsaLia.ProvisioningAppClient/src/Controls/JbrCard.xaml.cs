/*
 * Code-behind for a card user control that exposes a bindable CornerRadius dependency property,
 * zero on every corner by default, for its XAML markup; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Interaction logic for JbrCard.xaml
/// </summary>
public partial class JbrCard : UserControl
{
    /// <summary>
    /// Plain PropertyMetadata with no change callback, so this class runs no code when the radius
    /// changes.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(JbrCard), new PropertyMetadata(new CornerRadius(0)));

    public CornerRadius CornerRadius
    {
        get => (CornerRadius) GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public JbrCard() => InitializeComponent();
}
