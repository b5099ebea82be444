namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters;

/// <summary>
/// None leaves the text as it is.
/// </summary>
public enum TextCaseType
{
    None,
    Lower,
    Upper,
    FirstUpperRestLower
}
