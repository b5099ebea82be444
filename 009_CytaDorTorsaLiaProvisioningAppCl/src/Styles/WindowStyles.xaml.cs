using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Styles;


public class WindowStyles : ResourceDictionary, IComponentConnector, IStyleConnector
{
    private bool _contentLoaded;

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

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.23.0")]
    public void InitializeComponent()
    {
        if (_contentLoaded)
        {
            return;
        }

        _contentLoaded = true;
        global::System.Uri resourceLocater = new global::System.Uri("/TorsaLia Provisioning;component/styles/windowstyles.xaml", global::System.UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.23.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        _contentLoaded = true;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.23.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IStyleConnector.Connect(int connectionId, object target)
    {
        switch (connectionId)
        {
            case 1:
            {
                Button button = (Button)target;
                button.Click += OnMinimizeClick;
                break;
            }
            case 2:
            {
                Button button2 = (Button)target;
                button2.Click += OnMaximizeRestoreClick;
                break;
            }
            case 3:
            {
                Button button3 = (Button)target;
                button3.Click += OnCloseClick;
                break;
            }
        }
    }
}
