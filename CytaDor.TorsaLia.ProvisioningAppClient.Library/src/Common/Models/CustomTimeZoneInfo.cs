/*
 * Carries a time zone's display name, place, offset and IANA id, all fixed at construction,
 * together with a date and time that stays settable.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models
{

    public class CustomTimeZoneInfo
    {
        public DateTime DateTime { get; set; }
        public string DisplayName { get; }
        public string Place { get; }
        public string Offset { get; }
        public string IanaId { get; }

        public CustomTimeZoneInfo(DateTime dateTime, string displayName, string place, string offset, string ianaId)
        {
            DateTime = dateTime;
            DisplayName = displayName;
            Place = place;
            Offset = offset;
            IanaId = ianaId;
        }

        /// <summary>
        /// String conversion yields the display name alone, leaving place, offset and id out.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
