using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using System.Globalization;
using System.Windows.Data;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Converters
{
    public class ErrorCodeToTextConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The resource key embeds the enum name, e.g. ErrorCode_InvalidSeat_Error_Label; a
            // missing entry falls back to an empty template.
            var errorTemplate = Resources.ResourceManager.GetString($"ErrorCode_{value}_Error_Label", CultureInfo.CurrentCulture) ?? string.Empty;

            // Only the three listed codes produce text; any other code or non-ErrorCodes value
            // shows nothing. InvalidSeat fills placeholder 0 of its template with 56.
            return value is ErrorCodes errorCodes
                 ? errorCodes switch
                 {
                     ErrorCodes.TeamsTokenProvisioningFailed => errorTemplate,
                     ErrorCodes.InvalidSeat => string.Format(culture, errorTemplate, 56),
                     ErrorCodes.TeamsMeetingRoomDeviceRegistrationFailed => errorTemplate,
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
