/*
 * Joins a bound value and the converter parameter into one hyphenated string for one-way bindings,
 * throwing if either is null.
 */
using System.Globalization;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters;

public class AutomationIdConverter : IValueConverter
{
    public object Convert(object value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        ArgumentNullException.ThrowIfNull(value);
        ArgumentNullException.ThrowIfNull(parameter);
        // For example, a value of Save with parameter Button yields Save-Button.
        return $"{value}-{parameter}";
    }

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        throw new NotSupportedException();
    }
}
