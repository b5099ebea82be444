/*
 * Changes the letter case of a bound value's text using invariant-culture rules. The case comes
 * from the converter parameter when one is given, otherwise from the Type property. Null, empty or
 * whitespace text is returned unchanged.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    /// <summary>
    /// Lets XAML give the case type as the element's content instead of an attribute.
    /// </summary>
    [ContentProperty(nameof(Type))]
    public class TextCaseConverter : IValueConverter
    {
        public TextCaseType Type { get; set; }

        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueString = value?.ToString();
            // Returning early also keeps the slicing below away from empty strings, where
            // valueString[..1] would throw.
            if (valueString is null || string.IsNullOrWhiteSpace(valueString))
            {
                return valueString;
            }

            return GetParameter(parameter) switch
            {
                TextCaseType.Lower => valueString.ToLowerInvariant(),
                TextCaseType.Upper => valueString.ToUpperInvariant(),
                TextCaseType.FirstUpperRestLower => valueString[..1].ToUpperInvariant() + valueString[1..].ToLowerInvariant(),
                _ => valueString,
            };
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A TextCaseType parameter is used as is, a string is parsed by name, and an int must be a
        /// defined member. Null or any other type falls back to Type.
        /// </summary>
        private TextCaseType GetParameter(object parameter)
        {
            switch (parameter)
            {
                case TextCaseType textCaseType:
                    return textCaseType;
                case string stringValue:
                    // The parse is case-sensitive by name, but it also accepts numeric strings,
                    // even undefined ones: "99" parses and then hits the default arm in Convert,
                    // leaving the text unchanged.
                    return Enum.TryParse<TextCaseType>(stringValue, out var caseType)
                         ? caseType
                         : throw new ArgumentException("Cannot parse text case from the string", nameof(parameter));
                case int intValue:
                    // An undefined number throws here, unlike a numeric string.
                    return Enum.IsDefined(typeof(TextCaseType), intValue)
                            ? (TextCaseType)intValue
                            : throw new ArgumentException("Cannot convert integer to text case enum value", nameof(parameter));
                default:
                    return Type;
            }
        }
    }
}
