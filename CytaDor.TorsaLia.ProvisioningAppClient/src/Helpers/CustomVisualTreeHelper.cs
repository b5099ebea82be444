using System.Windows;
using System.Windows.Media;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Helpers;

public static class CustomVisualTreeHelper
{
    /// <summary>
    /// The control whose template holds the element, else its logical parent, else its visual
    /// parent.
    /// </summary>
    public static DependencyObject? GetParentObject(DependencyObject child)
    {
        ArgumentNullException.ThrowIfNull(child);

        if (child is FrameworkElement element && (element.TemplatedParent ?? element.Parent) is { } parent)
        {
            return parent;
        }

        return VisualTreeHelper.GetParent(child);
    }
}
