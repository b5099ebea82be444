using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using System.Globalization;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class ErrorCodeToTextConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The resource key embeds the enum name, e.g. ErrorCode_MeetingRoomNameTooLong_Error_Label;
            // a missing entry falls back to an empty template.
            var errorTemplate = Resources.ResourceManager.GetString($"ErrorCode_{value}_Error_Label", CultureInfo.CurrentCulture) ?? string.Empty;

            // Only the two listed codes produce text; any other code or non-ErrorCodes value shows
            // nothing. MeetingRoomNameTooLong fills placeholder 0 of its template with 56, the
            // longest room name CreateMeetingRoomViewModel accepts.
            return value is ErrorCodes errorCodes
                 ? errorCodes switch
                 {
                     ErrorCodes.MeetingRoomNameExists => errorTemplate,
                     ErrorCodes.MeetingRoomNameTooLong => string.Format(culture, errorTemplate, Constants.Panacast50DeviceNameMaxLength),
                     _ => string.Empty
                 }
                 : string.Empty;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
