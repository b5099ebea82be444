/*
 * Holds the key strings used for analytics parameters, such as the keys of a
 * GoogleAnalyticsEvent's EventParameters dictionary. Keys follow lower snake_case. Some also read
 * like request-level fields (client, user, events, timestamp) rather than per-event values.
 * Keeping them as named fields lets callers avoid typing a key string by hand.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics
{
    public static class EventParameterName
    {
        public static readonly string Action = "action";
        public static readonly string City = "city";
        public static readonly string ClientId = "client_id";
        public static readonly string Country = "country";
        public static readonly string DeviceId = "device_id";
        /// <summary>
        /// The key names its unit, so the value stored under it should be in milliseconds.
        /// </summary>
        public static readonly string EngagementTime = "engagement_time_msec";
        public static readonly string ErrorMessage = "error_message";
        /// <summary>
        /// The plural "events" key suggests a list of events rather than a single value.
        /// </summary>
        public static readonly string Events = "events";
        public static readonly string ExitCode = "exit_code";
        public static readonly string ExitMessage = "exit_message";
        public static readonly string FirmwareVersion = "firmware_version";
        public static readonly string NetworkLogin = "network_login";
        public static readonly string NetworkType = "network_type";
        public static readonly string NewFirmwareVersion = "new_firmware_version";
        public static readonly string NumberOfRooms = "number_of_rooms";
        public static readonly string OrganizationId = "organization_id";
        public static readonly string ProxySelected = "proxy_selected";
        public static readonly string ProxyType = "proxy_type";
        public static readonly string SessionId = "session_id";
        public static readonly string Step = "step";
        public static readonly string SubType = "sub_type";
        /// <summary>
        /// The key names its unit, so the value stored under it should be in microseconds, not
        /// milliseconds or ticks.
        /// </summary>
        public static readonly string TimestampMicros = "timestamp_micros";
        public static readonly string Type = "type";
        public static readonly string UpdateDuration = "update_duration";
        public static readonly string UserId = "user_id";
        public static readonly string UserStatus = "user_status";
        public static readonly string WifiSecurity = "wifi_security";
    }
}
