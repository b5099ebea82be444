namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Puts text on the system clipboard.
/// </summary>
public interface IClipboardService
{
    void SetText(string text);
}
