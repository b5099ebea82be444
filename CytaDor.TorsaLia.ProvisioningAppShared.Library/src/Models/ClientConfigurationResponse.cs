/*
 * Read-only value record comparing current and latest client versions, plus download link.
 */
namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Models
{
    public readonly record struct ClientConfigurationResponse(string CurrentVersion, string LatestVersion, bool IsCurrentVersionDeprecated, bool IsNewerVersionAvailable, string LatestVersionDownloadLink);
}
