using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions
{
    public static class TimeZoneInfoExtension
    {
        public static string ToIanaId(this TimeZoneInfo timeZoneInfo)
        {
            // Returned when the zone is null or has no IANA mapping.
            var defaultTimeZone = "Etc/GMT";
            if (timeZoneInfo != null && TimeZoneInfo.TryConvertWindowsIdToIanaId(timeZoneInfo.Id, out string ianaId) && !string.IsNullOrEmpty(ianaId))
            {
                // Convert the time zone to IANA format
                return ianaId;
            }

            return defaultTimeZone;
        }

        /// <summary>
        /// Converts a time zone to its offset string representation. 
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public static string ToOffset(this TimeZoneInfo timeZoneInfo, DateTime dateTime)
        {
            ArgumentNullException.ThrowIfNull(timeZoneInfo);
            // Hours and minutes come from the offset at dateTime, including daylight saving. For
            // UTC+05:30 this gives "(UTC +05:30)", and for UTC-03:30 "(UTC -03:30)".
            return $"(UTC {timeZoneInfo.GetUtcOffset(dateTime).Hours.ToString("+00;-00", CultureInfo.InvariantCulture)}:{Math.Abs(timeZoneInfo.GetUtcOffset(dateTime).Minutes).ToString("00", CultureInfo.InvariantCulture)})";
        }

        public static string ToPlace(this TimeZoneInfo timeZoneInfo)
        {
            if (timeZoneInfo is null)
                return string.Empty;

            // Strips the leading "(UTC...) " prefix of the display name, leaving the place names.
            // The 100 ms timeout limits regex matching time.
            var regex = new Regex("\\(UTC([^)]+)\\) ", RegexOptions.None, TimeSpan.FromMilliseconds(100));
            return Regex.Replace(timeZoneInfo.DisplayName, regex.ToString(), string.Empty, RegexOptions.None, TimeSpan.FromMilliseconds(100));
        }

        public static TimeZoneInfo FromIanaId(string ianaId)
        {
            // Fallback when the id is empty, has no Windows mapping or is not installed. This
            // lookup is not guarded and throws if it is missing too.
            var defaultTimeZone = "GMT Standard Time";
            if (!string.IsNullOrEmpty(ianaId) && TimeZoneInfo.TryConvertIanaIdToWindowsId(ianaId, out string windowsId) && !string.IsNullOrEmpty(windowsId))
            {
                // Find the Windows time zone
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(windowsId);
                }
                catch
                {
                    // any exception, find default timezone
                }
            }

            return TimeZoneInfo.FindSystemTimeZoneById(defaultTimeZone);
        }
    }
}
