/*
 * Event payload that carries a single settable status string to subscribers.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

public class TorsaLiaStatusEventArgs : EventArgs
{
    public TorsaLiaStatusEventArgs(string status)
    {
        Status = status;
    }
    public string Status { get; set; }
}
