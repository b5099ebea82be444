/*
 * Downloads an installer, lets the user choose where to save it as an .msi file, starts it through
 * msiexec and then shuts the application down. When the save dialog is cancelled, only a log line
 * is written and the application keeps running. Any exception from downloading, saving, starting
 * the installer or shutting down is logged and replaced by a generic InvalidOperationException.
 */
using alroZa.Core.Logging;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

public class ApplicationUpdaterService : IApplicationUpdaterService
{
    private readonly IDownloadService _downloadService;
    private readonly IFileService _fileService;
    private readonly ISystemOperations _systemOperations;
    private readonly ILog _log;

    public ApplicationUpdaterService(
        IDownloadService downloadService,
        IFileService fileService,
        ISystemOperations systemOperations,
        ILog log)
    {
        _downloadService = downloadService;
        _fileService = fileService;
        _systemOperations = systemOperations;
        _log = log;
    }

    public async Task PerformUpdate(string downloadUrl)
    {
        try
        {
            var file = await _downloadService.DownloadFileBytes(downloadUrl);

            var (fileIsSaved, path) =
                await _fileService.SaveFile(file, "TorsaLiaProvisioning.Installer.msi", ".msi", "(*.msi)|*.msi");

            if (fileIsSaved && path != null)
            {
                _log.Information("File downloaded and saved");

                RunInstaller(path);

                // Shutdown follows straight after StartProcess, and the installer keeps running as
                // its own process.
                _systemOperations.ShutdownApplication();
            }
            else
            {
                _log.Information("File was not saved. Download might have been cancelled by the user.");
            }
        }
        catch (Exception exception)
        {
            _log.Error(exception, "Failed to perform update.");
            throw new InvalidOperationException("Failed to perform update.");
        }
    }

    private void RunInstaller(string path)
    {
        // Path for msiexec in System32 directory.
        var msiExec = Path.Combine(Environment.SystemDirectory, "msiexec.exe");
        // The path is quoted so a folder name with spaces stays one argument, e.g. /i "C:\Temp
        // Files\TorsaLiaProvisioning.Installer.msi".
        var arguments = $"/i \"{path}\"";

        _systemOperations.StartProcess(msiExec, arguments);
    }
}
