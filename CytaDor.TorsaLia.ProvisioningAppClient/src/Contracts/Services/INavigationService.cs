using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Page navigation in the shell's main frame, keyed by view model full type name.
/// </summary>
public interface INavigationService
{
    object? LastVisitedPageTransientData { get; }

    string? LastVisitedPage { get; }

    void Initialize(Frame shellFrame);

    bool NavigateTo(string pageKey, object? data = null, bool clearHistory = false);

    void HideContent();

    void ShowContent();
}
