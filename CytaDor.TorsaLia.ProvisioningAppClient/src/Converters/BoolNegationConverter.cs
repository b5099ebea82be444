/*
 * Inverts a boolean in both directions of a binding.
 */
using System.Globalization;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters;

public class BoolNegationConverter : IValueConverter
{
    public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // Only a boxed true gives false; null, false or any non-bool value gives true.
        return value is true ? false : true; 
    }

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // For bool values a round trip through both methods returns the original value.
        return value is true ? false : true; 
    }
}
