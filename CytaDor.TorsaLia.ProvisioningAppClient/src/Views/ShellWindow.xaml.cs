using System.Windows;
using System.Windows.Controls;
using alroZa.Core.IoC;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Views;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Views;

/// <summary>
/// The main window. One instance serves both the host service that shows it and the user
/// interface state that takes its frames, so it is a global singleton.
/// </summary>
[RegisterAsGlobalSingleton]
public partial class ShellWindow : Window, IShellWindow
{
    private readonly IUserInterfaceState _uiState;

    public ShellWindow(IUserInterfaceState uiState, IProvisioningAppClientSettings settings)
    {
        InitializeComponent();
        _uiState = uiState;
        DataContext = uiState;

        // A configured coordinate places the window there; without one it opens centred.
        if (settings.WindowPositionLeft is int left)
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = left;
        }

        if (settings.WindowPositionTop is int top)
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            Top = top;
        }

        WeakReferenceMessenger.Default.Register<WindowHeightChangedMessage>(this, (_, message) => Height = message.Value);
    }

    public void ShowWindow() => Show();

    public Frame GetNavigationFrame() => navigationFrame;

    public Frame GetGenericErrorFrame() => genericErrorFrame;

    private void OnLoaded(object sender, RoutedEventArgs e) => _uiState.ShellViewInitialized();

    private void OnExitClick(object sender, RoutedEventArgs e) => Close();
}
