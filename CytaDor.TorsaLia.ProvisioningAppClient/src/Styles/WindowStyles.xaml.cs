/*
 * Code-behind for a resource dictionary whose window-template buttons close, minimize or toggle
 * maximize; each handler reaches its window through the sender's TemplatedParent.
 */
using System.Windows;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Styles;


public partial class WindowStyles : ResourceDictionary
{
    public WindowStyles()
    {
        InitializeComponent();
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        ((Window)((FrameworkElement)sender).TemplatedParent).Close();
    }

    private void OnMaximizeRestoreClick(object sender, RoutedEventArgs e)
    {
        Window window = (Window)((FrameworkElement)sender).TemplatedParent;
        // Any state other than Normal, whether Maximized or Minimized, goes back to Normal.
        if (window.WindowState == WindowState.Normal)
        {
            window.WindowState = WindowState.Maximized;
        }
        else
        {
            window.WindowState = WindowState.Normal;
        }
    }

    private void OnMinimizeClick(object sender, RoutedEventArgs e)
    {
        ((Window)((FrameworkElement)sender).TemplatedParent).WindowState = WindowState.Minimized;
    }
}
