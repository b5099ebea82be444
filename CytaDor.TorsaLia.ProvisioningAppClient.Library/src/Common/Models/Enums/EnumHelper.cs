/*
 * Turns enum values into display text, using the value's DescriptionAttribute when it has one and
 * its name otherwise, and builds a value and description pair for every member of an enum type.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using System.ComponentModel;

public static class EnumHelper
{
    public static string Description( this Enum enumValue )
    {
        ArgumentNullException.ThrowIfNull( enumValue, nameof( enumValue ) );

        // GetField finds nothing for a value with no named member, such as (ProxyType)7, or for
        // combined flags such as "A, B", so the name string is returned instead.
        var field = enumValue.GetType().GetField( enumValue.ToString() );

        if ( field == null )
        {
            return enumValue.ToString();
        }

        // Only the first attribute counts: ProxyType.Socks5h gives "SOCKS5h", while EapMethod.None
        // has no attribute and gives "None".
        return field.GetCustomAttributes( typeof( DescriptionAttribute ), false ) is not DescriptionAttribute[] { Length: > 0 } attributes ? enumValue.ToString() : attributes[ 0 ].Description;
    }

    public static IEnumerable<EnumValueDescription> GetAllValuesAndDescriptions( Type t )
    {
        ArgumentNullException.ThrowIfNull( t, nameof( t ) );

        if ( !t.IsEnum )
        {
            throw new ArgumentException( "t must be an enum type" );
        }

        // ToList runs every Description call here, not later when the result is enumerated.
        return Enum.GetValues( t )
            .Cast<Enum>()
            .Select( e => new EnumValueDescription() { Value = e, Description = e.Description() } )
            .ToList();
    }
}
