using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Maps a view model's full type name to the page shown for it.
/// </summary>
public interface IPageService
{
    Type GetPageType(string key);

    Page GetPage(string key);
}
