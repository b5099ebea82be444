namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models
{

    /// <summary>
    /// Contains configuration for version update checking
    /// </summary>
    public class ClientConfiguration
    {
        /// <summary>
        ///     Current version of the application
        /// </summary>
        public string CurrentVersion { get; set; }

        /// <summary>
        ///     Indicates whether the current version is deprecated and will immediately kill the client if upgrade is not performed
        /// </summary>
        public bool IsCurrentVersionDeprecated { get; set; }

        /// <summary>
        ///     Indicates whether a newer version is available to download
        /// </summary>
        public bool IsNewerVersionAvailable { get; set; }

        /// <summary>
        ///     The latest version available to download
        /// </summary>
        public string LatestVersion { get; set; }

        /// <summary>
        ///     URL from which to download the latest version
        /// </summary>
        public string LatestVersionDownloadLink { get; set; }

        /// <summary>
        /// Values are stored exactly as passed, with no validation. Null or empty strings are
        /// accepted, and every property stays settable afterwards.
        /// </summary>
        public ClientConfiguration(string currentVersion, bool isCurrentVersionDeprecated, bool isNewerVersionAvailable, string latestVersion, string latestVersionDownloadLink)
        {
            CurrentVersion = currentVersion;
            IsCurrentVersionDeprecated = isCurrentVersionDeprecated;
            // This flag is not derived from comparing CurrentVersion with LatestVersion. Nothing
            // here keeps the flags and version strings consistent.
            IsNewerVersionAvailable = isNewerVersionAvailable;
            LatestVersion = latestVersion;
            LatestVersionDownloadLink = latestVersionDownloadLink;
        }
    }
}
