/*
 * Tests firmware lookup and download through the library host configured against the backend's
 * /gms path. IGlobalModelService picks the firmware version, link and checksum for a product, or
 * takes them from pinned settings. IFirmwareDownloader stores the file in a cache directory under
 * the fixture's data folder. Later downloads there remove older versions, and a cached file is
 * kept only while it still matches.
 */
using System.Security.Cryptography;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ProvisioningApp.Tests.Library;

public class FirmwareTests(BackendFixture backend) : IClassFixture<BackendFixture>
{
    [Fact]
    public async Task The_highest_release_is_chosen_with_its_link_and_checksum()
    {
        using var host = backend.BuildHost();

        // Both 1.9.0 and 1.10.0 exist for product 12297, so 1.10.0 winning shows the versions are
        // compared numerically (10 > 9), not as text, where "1.9.0" would sort higher.
        var firmware = await host.Services.GetRequiredService<IGlobalModelService>().GetFirmwareInformation(12297);
        var content = await backend.Http.GetByteArrayAsync(firmware.Uri);

        Assert.Equal(new Version(1, 10, 0), firmware.Version);
        Assert.Equal($"{backend.Url}/gms/files/12297/1.10.0.zip", firmware.Uri.ToString());
        // The checksum is the Base64 form of the MD5 hash of the bytes downloaded from the
        // returned link.
        Assert.Equal(Convert.ToBase64String(MD5.HashData(content)), firmware.Checksum.Value);
    }

    [Fact]
    public async Task A_product_without_releases_has_no_firmware()
    {
        using var host = backend.BuildHost();

        // Product 4242 has no releases, so the lookup throws InvalidOperationException.
        await Assert.ThrowsAsync<InvalidOperationException>(() =>
            host.Services.GetRequiredService<IGlobalModelService>().GetFirmwareInformation(4242));
    }

    [Fact]
    public async Task Pinned_firmware_from_settings_is_taken_without_asking_the_firmware_service()
    {
        var uri = $"{backend.Url}/gms/files/12297/1.9.0.zip";
        using var host = backend.BuildHost(
            ("TorsaLia.ProvisioningApp.FirmwareVersion", "1.9.0"),
            ("TorsaLia.ProvisioningApp.FirmwareUri", uri),
            ("TorsaLia.ProvisioningApp.FirmwareChecksum", "pinned-checksum"));

        // Product 4242 has no releases, so getting a result at all shows that the pinned settings
        // were used instead of a lookup.
        var firmware = await host.Services.GetRequiredService<IGlobalModelService>().GetFirmwareInformation(4242);

        Assert.Equal(new Version(1, 9, 0), firmware.Version);
        Assert.Equal(uri, firmware.Uri.ToString());
        Assert.Equal("pinned-checksum", firmware.Checksum.Value);
    }

    [Fact]
    public async Task The_download_lands_in_the_cache_and_older_files_go()
    {
        using var host = backend.BuildHost();
        var downloader = host.Services.GetRequiredService<IFirmwareDownloader>();
        // A first download is made only to learn the cache directory.
        var directory = (await downloader.DownloadFirmware(12305)).Info.Directory!;
        var older = Path.Combine(directory.FullName, "1.0.0.zip");
        // A file for an older version is planted next to the cached download.
        await File.WriteAllTextAsync(older, "older firmware");

        var file = await downloader.DownloadFirmware(12305);

        Assert.Equal("2.1.0.zip", file.Info.Name);
        Assert.Equal(new Version(2, 1, 0), file.Version);
        Assert.Equal(await backend.Http.GetByteArrayAsync($"{backend.Url}/gms/files/12305/2.1.0.zip"), await File.ReadAllBytesAsync(file.FullName));
        // The second download returns 2.1.0 and removes the planted 1.0.0 file.
        Assert.False(File.Exists(older));
    }

    /// <summary>
    /// An intact cache file is reused, while a damaged one is downloaded again.
    /// </summary>
    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public async Task A_cached_file_is_reused_only_while_its_checksum_matches(bool damage, bool reused)
    {
        using var host = backend.BuildHost();
        var downloader = host.Services.GetRequiredService<IFirmwareDownloader>();
        var path = (await downloader.DownloadFirmware(12306)).FullName;
        if (damage)
        {
            await File.WriteAllTextAsync(path, "damaged");
        }

        var marked = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The write time is set to a distinctive past value. A reused file keeps it, while a new
        // download replaces both the time and the content.
        File.SetLastWriteTimeUtc(path, marked);

        await downloader.DownloadFirmware(12306);

        Assert.Equal(reused, File.GetLastWriteTimeUtc(path) == marked);
        // Whether reused or downloaded again, the cached file ends up equal to the backend's copy.
        Assert.Equal(await backend.Http.GetByteArrayAsync($"{backend.Url}/gms/files/12306/2.1.0.zip"), await File.ReadAllBytesAsync(path));
    }
}
