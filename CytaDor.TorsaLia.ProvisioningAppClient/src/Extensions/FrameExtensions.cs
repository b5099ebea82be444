using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Extensions;

public static class FrameExtensions
{
    /// <summary>
    /// The data context of the page shown in the frame, or null when it shows none.
    /// </summary>
    public static object? GetDataContext(this Frame frame)
    {
        ArgumentNullException.ThrowIfNull(frame);
        return (frame.Content as FrameworkElement)?.DataContext;
    }

    /// <summary>
    /// Removes every back entry, so the frame cannot go back.
    /// </summary>
    public static void CleanNavigation(this Frame frame)
    {
        ArgumentNullException.ThrowIfNull(frame);
        while (frame.CanGoBack)
        {
            frame.RemoveBackEntry();
        }
    }
}
