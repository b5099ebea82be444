/*
 * Chooses a style from the ethernet configuration view state for one-way bindings. It returns the
 * error style when the state is invalid credentials and the default style in every other case.
 * Both styles come from settable properties.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConfigureEthernet;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters;

[ValueConversion(typeof(Style), typeof(Style))]
public class ConfigureEthernetPageStateToStyleConverter : IValueConverter
{
    public Style DefaultStyle { get; set; } = null!;
    public Style ErrorStyle { get; set; } = null!;
    public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // Both styles must be assigned before the first conversion, and an unset style throws even
        // when it would not be returned.
        ArgumentNullException.ThrowIfNull(DefaultStyle);
        ArgumentNullException.ThrowIfNull(ErrorStyle);

        // A null value or a value of another type falls through to the default style.
        if (value is ConfigureEthernetViewState state)
        {
            if (state == ConfigureEthernetViewState.InvalidCredentials)
            {
                return ErrorStyle;
            }
        }
        return DefaultStyle;
    }

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        throw new NotSupportedException();
    }
}
