/*
 * Builds the tooltip text for a Wi-Fi network entry: one line listing its security protocols and
 * one listing its frequency bands, each after a localized label. Enum values are turned into
 * localized names through the static helpers below; any value they do not list becomes an empty
 * name. A non-WifiNetwork value, including null, yields an empty tooltip.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using Fenlario.NET.Sdk.Networking.Status;
using System.Globalization;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class WifiNetworkToTooltipTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not WifiNetwork network)
            {
                return string.Empty;
            }

            // Names keep the order of the network's collections and are joined with ", "; an empty
            // collection leaves nothing after the label.
            var securityString = string.Join(", ", network.Protocols.Select(p => AccessProtocolToString(p.AccessProtocol)));
            var frequencyString = string.Join(", ", network.FrequencyBands.Select(f => FrequencyBandToString(f)));

            // The result is two lines split by the platform newline, shaped as "<security label>:
            // A, B" then "<frequency label>: X, Y".
            return $"{Resources.SelectWifiPage_Tooltip_Security_Label}: {securityString}{Environment.NewLine}" +
                $"{Resources.SelectWifiPage_Tooltip_Network_Frequency_Label}: {frequencyString}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A protocol outside the five listed maps to an empty name, which shows as a bare
        /// separator, e.g. "A, " in the joined list.
        /// </summary>
        private static string AccessProtocolToString(WiFiAccessProtocol accessProtocol)
        {
            return accessProtocol switch
            {
                WiFiAccessProtocol.None => Resources.App_WiFiSecurity_None,
                WiFiAccessProtocol.WpaPersonal => Resources.App_WiFiSecurity_WpaPersonal,
                WiFiAccessProtocol.WpaEnterprise => Resources.App_WiFiSecurity_WpaEnterprise,
                WiFiAccessProtocol.Wpa2Personal => Resources.App_WiFiSecurity_Wpa2Personal,
                WiFiAccessProtocol.Wpa2Enterprise => Resources.App_WiFiSecurity_Wpa2Enterprise,
                _ => string.Empty
            };
        }

        /// <summary>
        /// Unknown has its own localized name; only values not listed here become empty.
        /// </summary>
        private static string FrequencyBandToString(WiFiFrequencyBand frequencyBand)
        {
            return frequencyBand switch
            {
                WiFiFrequencyBand.Unknown => Resources.App_WiFiFrequencyBand_Unknown,
                WiFiFrequencyBand.Freq24Ghz => Resources.App_WiFiFrequencyBand_Freq24Ghz,
                WiFiFrequencyBand.Freq5Ghz => Resources.App_WiFiFrequencyBand_Freq5Ghz,
                _ => string.Empty
            };
        }
    }
}
