/*
 * Places a string on the Windows clipboard through WPF's Clipboard.SetDataObject, which must be
 * called from an STA thread.
 */
using alroZa.Core.IoC;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

using System.Windows;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

[RegisterAsGlobalSingleton]
public class ClipboardService : IClipboardService
{
    public void SetText(string text)
    {
        Clipboard.SetDataObject(text);
    }
}
