/*
 * Lists the EAP modes a network link can use, with None as the default value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;

public enum EapMethod
{
    None,
    Certificates,
    Credentials
}
