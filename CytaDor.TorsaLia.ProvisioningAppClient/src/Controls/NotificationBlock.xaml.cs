/*
 * Code-behind for a notification user control that exposes two bindable string properties, Text
 * and AutomationId, for its XAML markup. Both default to an empty string rather than null, and the
 * constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Interaction logic for NotificationBlock.xaml
/// </summary>
public partial class NotificationBlock : UserControl
{
    /// <summary>
    /// Reading Text before anything sets it yields string.Empty, though a setter or binding can
    /// still store null.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(NotificationBlock),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// Kept as an ordinary dependency property of this control; nothing in this class copies it
    /// onto AutomationProperties.
    /// </summary>
    public static readonly DependencyProperty AutomationIdProperty =
        DependencyProperty.Register(
            nameof(AutomationId),
            typeof(string),
            typeof(NotificationBlock),
            new PropertyMetadata(string.Empty));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string AutomationId
    {
        get => (string)GetValue(AutomationIdProperty);
        set => SetValue(AutomationIdProperty, value);
    }

    public NotificationBlock() => InitializeComponent();
}
