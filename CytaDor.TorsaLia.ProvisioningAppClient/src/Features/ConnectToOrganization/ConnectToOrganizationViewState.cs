/*
 * Lists the screens for entering and validating an organization code, with Default first.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectToOrganization;

public enum ConnectToOrganizationViewState
{
    Default,
    EnterCode,
    CodeValidation,
    OrganizationDetected,
    InvalidCode
}
