/*
 * Names the event-name strings shared as analytics event names. Each value is a non-empty lower
 * snake_case string, so it passes the name check in the GoogleAnalyticsEvent constructor. These
 * are static readonly fields, not const, so callers read them when the program runs.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics
{
    public static class EventName
    {
        public static readonly string AppUpgrade = "app_upgrade";
        public static readonly string ConnectionError = "connection_error";
        /// <summary>
        /// The string is "connect_cloud", not derived from the field name; searches for recorded
        /// events must use the string.
        /// </summary>
        public static readonly string ConnectToOrganization = "connect_cloud";
        public static readonly string FirmwareUpdate = "firmware_update";
        public static readonly string FirmwareUpdateAbandoned = "firmware_update_abandoned";
        public static readonly string IncompatibleFwVersion = "incompatible_fw_version";
        public static readonly string InitializeApp = "initialize_app";
        public static readonly string MultipleRoomConfigured = "multiple_rooms_configured";
        public static readonly string NetworkConfig = "network_config";
        public static readonly string PanacastConnected = "panacast_connected";
        public static readonly string PanacastDisconnected = "panacast_disconnected";
        public static readonly string ProxyServerDetails = "proxy_server_details";
        public static readonly string RoomCompleted = "room_completed";
        /// <summary>
        /// The recorded value is "room_named", past tense, while the field is RoomName.
        /// </summary>
        public static readonly string RoomName = "room_named";
        public static readonly string CertificateSigningRequest = "certificate_signing_request";
    }
}
