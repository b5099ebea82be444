/*
 * Value converter for one-way bindings that yields true when the value is null, an empty string or
 * not a string at all.
 */
using System.Globalization;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters;

/// <summary>
/// True for null or an empty string.
/// </summary>
public class StringIsNullOrEmptyToBoolConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => string.IsNullOrEmpty(value as string);

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
