/*
 * Maps a ConfigureNtpViewState to one of two styles set from XAML. ErrorStyle is returned only for
 * InvalidNtpServer; every other state, and any value that is not that enum, gets DefaultStyle.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.ConfigureNtp;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class ConfigureNtpPageStateToStyleConverter : IValueConverter
    {
        public Style DefaultStyle { get; set; } = default!;

        public Style ErrorStyle { get; set; } = default!;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both styles are checked on every call, so a missing ErrorStyle fails even when the
            // state would pick DefaultStyle.
            ArgumentNullException.ThrowIfNull(DefaultStyle, nameof(DefaultStyle));
            ArgumentNullException.ThrowIfNull(ErrorStyle, nameof(ErrorStyle));

            if (value is ConfigureNtpViewState viewState && viewState == ConfigureNtpViewState.InvalidNtpServer)
            {
                return ErrorStyle;
            }

            return DefaultStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion runs in one direction only, so the binding must not write back.
            throw new NotImplementedException();
        }
    }
}
