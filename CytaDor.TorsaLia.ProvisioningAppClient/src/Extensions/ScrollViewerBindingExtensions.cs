/*
 * Adds an attached VerticalOffset property so a binding can move a ScrollViewer. The change
 * callback forwards only values within 1e-9 of zero, so a binding can scroll the viewer back to
 * the top, while any other value is stored without moving it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Extensions;

public static class ScrollViewerBindingExtensions
{
    public static readonly DependencyProperty VerticalOffsetProperty =
        DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(ScrollViewerBindingExtensions),
            new PropertyMetadata(0.0, OnVerticalOffsetPropertyChanged!));


    public static void SetVerticalOffset(DependencyObject depObj, double value)
    {
        ArgumentNullException.ThrowIfNull(depObj);
        depObj.SetValue(VerticalOffsetProperty, value);
    }

    public static double GetVerticalOffset(DependencyObject depObj)
    {
        ArgumentNullException.ThrowIfNull(depObj);
        return (double)depObj.GetValue(VerticalOffsetProperty);
    }

    /// <summary>
    /// WPF runs this callback only when the value actually changes, so setting 0 while it already
    /// holds 0 does not scroll.
    /// </summary>
    static void OnVerticalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ScrollViewer scrollViewer)
        {
            var newValue = (double)e.NewValue;
            const double tolerance = 1e-9; 
            // For example, a new value of 0 scrolls to the top, while 120.0 updates the attached
            // value but leaves the viewer where it is.
            if (Math.Abs(newValue) < tolerance)
            {
                scrollViewer.ScrollToVerticalOffset(newValue);
            }
        }
    }
}
