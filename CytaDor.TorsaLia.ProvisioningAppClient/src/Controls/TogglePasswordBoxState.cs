/*
 * Values for TogglePasswordBox.State; Default is the initial value, Invalid flags input.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

public enum TogglePasswordBoxState
{
    Default,
    Invalid
}
