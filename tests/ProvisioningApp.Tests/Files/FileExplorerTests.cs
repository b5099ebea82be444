/*
 * Tests the SDK's file explorer against the simulated device. The constructor starts a fresh
 * simulated SDK for every test and opens an explorer on its only current device. Each test writes
 * and reads through the explorer, then checks the bytes the device actually stores in
 * `device.Files`. It also checks which failures raise FileNotFoundOnDeviceException and which
 * raise FilesException.
 */
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Files;
using Xunit;

namespace ProvisioningApp.Tests.Files;

public class FileExplorerTests
{
    private readonly SimulatedDevice device;
    private readonly IFileExplorer explorer;

    public FileExplorerTests()
    {
        (var api, device) = SimulatedSdk.Start();
        // Single() throws unless exactly one device is current, so the explorer always targets the
        // simulated device returned beside the api.
        explorer = new FilesModule(api).CreateFileExplorer(api.CurrentDevices.Single());
    }

    [Fact]
    public async Task A_configuration_file_is_written_listed_checked_read_and_deleted()
    {
        // The content is 9 + 140 + 2 = 151 bytes long, so it needs three 55-byte segments (55 + 55
        // + 41).
        var content = Encoding.UTF8.GetBytes("{\"Name\":\"" + new string('x', 140) + "\"}");

        await explorer.WriteFile("torsalia.json", content);

        Assert.Equal(content, device.Files["torsalia.json"]);
        var entry = Assert.Single(await explorer.GetFileListing().ToList());
        Assert.Equal(("torsalia.json", content.Length), (entry.Name, entry.Size));
        // The listing reports the MD5 hash of the stored bytes, so it must equal a hash computed
        // locally.
        Assert.Equal(MD5.HashData(content), entry.Md5Checksum);
        // Exists matches the name regardless of case, whereas GetFileInfo in the missing-file test
        // rejects the upper-case name.
        Assert.True(await explorer.Exists("TORSALIA.JSON"));
        // This returns normally on a match; a mismatch raises FilesException, as the bad-checksum
        // test shows.
        await explorer.ValidateChecksum("torsalia.json", content);
        Assert.Equal(content, await explorer.ReadFile("torsalia.json"));

        await explorer.DeleteFile("torsalia.json");

        Assert.False(await explorer.Exists("torsalia.json"));
    }

    /// <summary>
    /// The sizes cover an empty file, one full segment plus one byte (56 = 55 + 1), and 15,000
    /// bytes. The last needs 273 segments (272 × 55 = 14,960, plus 40), which is more than 256.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(56)]
    [InlineData(15_000)]
    public async Task Files_go_out_in_55_byte_segments_with_a_wrapping_sequence_number(int size)
    {
        // i * 7 truncated to a byte gives a shifting pattern, so a dropped, repeated or reordered
        // segment changes the bytes.
        var content = Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();

        await explorer.WriteFile("data.bin", content);

        Assert.Equal(content, device.Files["data.bin"]);
        Assert.Equal(content, await explorer.ReadFile("data.bin"));
    }

    [Fact]
    public async Task A_missing_file_raises_FileNotFoundOnDeviceException()
    {
        // A file is present, so the failures below concern only the names asked for and not an
        // empty device.
        await explorer.WriteFile("present.txt", [1]);

        await Assert.ThrowsAsync<FileNotFoundOnDeviceException>(() => explorer.ReadFile("missing.txt"));
        await Assert.ThrowsAsync<FileNotFoundOnDeviceException>(() => explorer.DeleteFile("missing.txt"));
        await Assert.ThrowsAsync<FileNotFoundOnDeviceException>(() => explorer.GetFileInfo("PRESENT.TXT"));
        Assert.False(await explorer.Exists("missing.txt"));
    }

    [Fact]
    public async Task Bad_names_and_checksums_raise_FilesException()
    {
        await explorer.WriteFile("a.txt", [1, 2, 3]);

        await Assert.ThrowsAsync<FilesException>(() => explorer.WriteFile("name-of-21-characters", [1]));
        await Assert.ThrowsAsync<FilesException>(() => explorer.ValidateChecksum("a.txt", [1, 2, 4]));
        // Neither rejected call left anything on the device besides a.txt.
        Assert.Equal(["a.txt"], device.Files.Keys);
    }
}
