/*
 * Pairs a boxed enum value with its display text, as GetAllValuesAndDescriptions builds them;
 * ToString shows the text, or the class name when it is null.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;

public class EnumValueDescription
{
    public object Value { get; set; }
    public string Description { get; set; }

    public override string ToString()
    {
        return Description ?? nameof( EnumValueDescription );
    }
}
