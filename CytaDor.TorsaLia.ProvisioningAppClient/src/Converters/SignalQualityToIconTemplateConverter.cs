/*
 * Turns a Wi-Fi signal quality number into one of five icon templates, looked up by key in the
 * application's resource dictionary.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class SignalQualityToIconTemplateConverter : IValueConverter
    {
        private const string WifiIconPrefix = "Icon_Wifi_";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resources = Application.Current.Resources;
            // An unboxing cast, so the bound value must be a boxed int; any other type throws
            // InvalidCastException.
            int quality = (int)value;
            // Arms are tried in order, so each covers the range above the previous bound: 35 fails
            // the 20 and 30 tests and gives Icon_Wifi_Fair, 50 gives Good, 51 gives Excellent, and
            // negatives give Very_Weak.
            var iconTemplateKey = quality switch
            {
                <= 20 => WifiIconPrefix + "Very_Weak",
                <= 30 => WifiIconPrefix + "Weak",
                <= 40 => WifiIconPrefix + "Fair",
                <= 50 => WifiIconPrefix + "Good",
                _ => WifiIconPrefix + "Excellent",
            };

            return (ControlTemplate)resources[iconTemplateKey];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
