/*
 * Chooses the style for the provisioning code entry from a ConnectToOrganizationViewState.
 * InvalidCode yields ErrorStyle; every other state, and anything that is not that enum, yields
 * DefaultStyle. Both style properties must be assigned in XAML first.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectToOrganization;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class ProvisioningCodeStyleConverter : IValueConverter
    {
        public Style DefaultStyle { get; set; } = default!;

        public Style ErrorStyle { get; set; } = default!;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checked before the value is inspected, so an unset style fails at the first binding
            // update.
            ArgumentNullException.ThrowIfNull(DefaultStyle, nameof(DefaultStyle));
            ArgumentNullException.ThrowIfNull(ErrorStyle, nameof(ErrorStyle));

            if (value is ConnectToOrganizationViewState viewState && viewState == ConnectToOrganizationViewState.InvalidCode)
            {
                return ErrorStyle;
            }

            return DefaultStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
