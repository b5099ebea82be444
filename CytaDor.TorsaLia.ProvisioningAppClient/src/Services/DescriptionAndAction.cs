/*
 * Pairs a display text with the callback to run for it; both are set only in the constructor.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;
public class DescriptionAndAction
{
    public string Description { get; private set; }

    public Action Action { get; private set; }

    public DescriptionAndAction(string description, Action action)
    {
        Action = action;
        Description = description;
    }
}
