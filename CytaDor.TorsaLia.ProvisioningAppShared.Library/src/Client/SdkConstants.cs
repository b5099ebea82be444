namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

/// <summary>
/// The FAR SDK provides genericly typed function to read/write all types of settings, but all string based settings share
/// the same property name string constant, that constant value is provided here.
/// </summary>
public static class SdkConstants
{
    /// <summary>
    /// These are setting names, not values, so the device side must use the same strings.
    /// </summary>
    public const string TorsaLiaConfigFileInstallation = "torsaLiaConfigFile";
    public const string TorsaLiaRemoteManagementEnabledProperty = "torsaLiaRemoteManagementEnabled";

    // Setting names of string values used by the device
    public const string DateTime = "dateTime";
    public const string StatusCode = "statusCode";
    public const string StatusMessage = "statusMessage";
    public const string TorsaLiaStatus = "torsaLiaStatus";

    public const string DeviceName = "deviceName";
    /// <summary>
    /// This one is all lowercase, unlike the camelCase names around it, so keep its spelling as is.
    /// </summary>
    public const string TimeZone = "timezone";
    public const string FirmwareVersion = "firmwareVersion";

    // Settings related to time
    public const string Seconds = "seconds"; // should be used with dateTime and statusCode
    /// <summary>
    /// Together with Seconds, these name the separate parts of a date and time.
    /// </summary>
    public const string Minutes = "minutes";
    public const string Hours = "hours";
    public const string DayOfWeek = "dayOfWeek";
    public const string DayOfMonth = "dayOfMonth";
    public const string Month = "month";
    public const string Year = "year";

    // Used to determine if performing full install or just config
    public const string TorsaLia = "torsaLia";
    // The only viable setting value for that setting
    public const string Install = "install";
    // No file is in the current output folder
    public const string None = "none";
    // Name of the file written by Provisioning app and read by Newport Server
    public const string NewportAgentConfigFileName = "torsalia.json";
}
