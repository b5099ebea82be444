/*
 * Code-behind for a user control that exposes a string Label and a double ProgressValue as
 * bindable dependency properties for its XAML markup. ProgressValue starts at 0.0, and its CLR
 * setter clamps values into the range 0 to 100.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Interaction logic for PageIndicator.xaml
/// </summary>
public partial class PageIndicator : UserControl
{
    /// <summary>
    /// Empty metadata gives Label a default of null, not an empty string.
    /// </summary>
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(PageIndicator), new PropertyMetadata());

    public static readonly DependencyProperty ProgressValueProperty =
        DependencyProperty.Register(nameof(ProgressValue), typeof(double), typeof(PageIndicator), new PropertyMetadata(0.0));

    public string Label
    {
        get => (string) GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public double ProgressValue
    {
        get => (double) GetValue(ProgressValueProperty);
        // Clamping only happens in this setter, so 150 becomes 100 and -5 becomes 0; bindings and
        // direct SetValue calls skip it.
        set => SetValue(ProgressValueProperty, Math.Clamp(value, 0, 100));
    }

    public PageIndicator() => InitializeComponent();
}
