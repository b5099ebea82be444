/*
 * Makes sure a local zip of the required firmware for a product is on disk, and returns its
 * location and version. The required version comes from the shared IAppState cache when present,
 * otherwise from IGlobalModelService, and the cache is not filled here. A file already in the
 * per-product folder is reused only if its MD5 matches the published checksum; otherwise the
 * content is fetched through IFirmwareStorageService and written as '{version}.zip'. Every file
 * whose name differs from the version is then deleted, so only files named after the current
 * version remain.
 */
using System.Security.Cryptography;
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

[RegisterAsGlobalSingleton]
public sealed class FirmwareDownloader : IFirmwareDownloader
{
    private readonly IAppState _appState;
    private readonly IFileSystemWrapper _fileSystemWrapper;
    private readonly IFirmwareStorageService _firmwareStorageService;
    private readonly IGlobalModelService _globalModelService;
    private readonly ILog _log;

    public FirmwareDownloader(
        IAppState appState,
        IFileSystemWrapper fileSystemWrapper,
        IFirmwareStorageService firmwareStorageService,
        IGlobalModelService globalModelService,
        ILog log)
    {
        _appState = appState;
        _fileSystemWrapper = fileSystemWrapper;
        _firmwareStorageService = firmwareStorageService;
        _globalModelService = globalModelService;
        _log = log;
    }

    public async Task<FirmwareFileInfo> DownloadFirmware(int deviceProductId)
    {
        var latestVersion = _appState.RequiredFirmwareVersions.ContainsKey(deviceProductId)
            ? _appState.RequiredFirmwareVersions[deviceProductId]
            : await _globalModelService.GetFirmwareInformation(deviceProductId);
        
        // Example: product 1234 resolves to the LocalApplicationData folder plus
        // Fenlario\ProvisioningAppClient\1234, so each product keeps its own files.
        var subPath = $"Fenlario\\ProvisioningAppClient\\{deviceProductId}";
        var downloadDirectory = _fileSystemWrapper.CreateDirectory(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), subPath));

        var localFile = FindLocalFile(latestVersion, downloadDirectory);

        if (localFile is null)
        {
            using var firmwareFileStream = await _firmwareStorageService.GetFirmwareContent(latestVersion);

            localFile = new FileInfo(Path.Combine(downloadDirectory.FullName, $"{latestVersion.Version}.zip"));
            // The disposable from CreateFile is disposed at once, so the written file is closed
            // before its FileInfo is returned.
            using (await downloadDirectory.CreateFile(localFile, firmwareFileStream))
            {
                // create file with content from stream, then dispose file stream
            }
        }

        // Remove all older downloaded firmware files in download directory
        RemoveOlderFirmwareFiles(downloadDirectory, latestVersion.Version.ToString());

        return new FirmwareFileInfo(localFile, latestVersion.Version, localFile.FullName);
    }

    private string CalculateMD5(string filePath)
    {
        using var md5 = MD5.Create();
        using var stream = _fileSystemWrapper.OpenRead(filePath);
        var hash = md5.ComputeHash(stream);
        // Base64 must match the form of Checksum.Value, since ChecksumMatches compares the two
        // strings exactly, case included.
        return Convert.ToBase64String(hash);
    }

    private FileInfo? FindLocalFile(FirmwareResponse firmwareVersion, IDirectoryWrapper downloadDirectory)
    {
        if (!downloadDirectory.Exists)
        {
            downloadDirectory.CreateDirectory();
            return null;
        }

        // The pattern accepts any extension, so '2.1.0.zip' or any other '2.1.0.*' file counts,
        // and only the first file enumerated is checked.
        var localFile = downloadDirectory.EnumerateFiles($"{firmwareVersion.Version}.*").FirstOrDefault();

        if (localFile is null)
        {
            _log.Information("Local firmware file for version {version} not found.", firmwareVersion.Version);
            return null;
        }
        if (!ChecksumMatches(localFile, firmwareVersion.Checksum))
        {
            _log.Information("Local firmware file found: {fileName}, but has a different content than officially available.", localFile.Name);
            return null;
        }

        return localFile;
    }

    private bool ChecksumMatches(FileInfo localFile, Checksum expectedChecksum)
    {
        _log.Information("Expected checksum: {checksum}.", expectedChecksum.Value);

        var actualChecksum = CalculateMD5(localFile.FullName);
        _log.Information("Actual checksum:   {checksum}.", actualChecksum);

        return actualChecksum == expectedChecksum.Value;
    }

    private void RemoveOlderFirmwareFiles(IDirectoryWrapper downloadDirectory, string maxVersion)
    {
        foreach (var file in downloadDirectory.GetFiles())
        {
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(file.Name);
            // Example: with maxVersion '2.1.0', '2.1.0.zip' stays because its name without
            // extension is '2.1.0', while '2.0.5.zip' and any unrelated file are removed.
            if (fileNameWithoutExt != maxVersion)
            {
                _log.Information("Removing old firmware file: {fileName}.", file.Name);
                downloadDirectory.Delete(file);
            }
        }
    }
}
