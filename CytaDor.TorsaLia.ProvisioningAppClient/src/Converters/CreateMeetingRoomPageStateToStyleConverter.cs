/*
 * Picks a style for the meeting room name field from a CreateMeetingRoomViewState, both styles set
 * from XAML. InvalidName gets ErrorStyle; any other state, null or foreign value gets
 * DefaultStyle.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Features.CreateMeetingRoom;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class CreateMeetingRoomPageStateToStyleConverter : IValueConverter
    {
        public Style DefaultStyle { get; set; } = default!;

        public Style ErrorStyle { get; set; } = default!;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing style throws ArgumentNullException on every call, whatever the input
            // state.
            ArgumentNullException.ThrowIfNull(DefaultStyle, nameof(DefaultStyle));
            ArgumentNullException.ThrowIfNull(ErrorStyle, nameof(ErrorStyle));

            if (value is CreateMeetingRoomViewState viewState && viewState == CreateMeetingRoomViewState.InvalidName)
            {
                return ErrorStyle;
            }

            return DefaultStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; writing back always throws.
            throw new NotImplementedException();
        }
    }
}
