using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Views;

/// <summary>
/// The main window, holding the navigation frame and the error frame.
/// </summary>
public interface IShellWindow
{
    void ShowWindow();

    Frame GetNavigationFrame();

    Frame GetGenericErrorFrame();
}
