/*
 * Runs one firmware update for the current client device and reports its course to IAppState,
 * Google Analytics events and the log. Initialize stamps the start time and downloads the firmware
 * through IFirmwareDownloader. It then records the new version in app state, runs
 * FirmwareUpdaterCli and sends the result down a success or failure path. _updateStart and
 * _newFirmwareVersion carry state between these steps, so the durations and new version in
 * analytics events depend on Initialize having set them first. Analytics failures are only logged
 * and never stop the update.
 */
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using alroZa.Core.Time;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

public class FirmwareUpdateService : IFirmwareUpdateService
{
    private const string UnexpectedExceptionMessageTemplate = "Unexpected exception caught: {message}";
    private readonly IAppState _appState;
    private readonly IFirmwareDownloader _downloader;
    private readonly IGlobalModelService _globalModelService;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ITimeService _timeService;

    private DateTime _updateStart;
    private Version? _newFirmwareVersion;

    public FirmwareUpdateService(
        IAppState appState,
        IFirmwareDownloader downloader,
        IGlobalModelService globalModelService,
        ILog log,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade, ITimeService timeService)
    {
        _appState = appState;
        _downloader = downloader;
        _globalModelService = globalModelService;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _timeService = timeService;
    }

    /// <summary>
    /// processService is passed on to FirmwareUpdaterCli, where null selects
    /// ProcessService.Default.
    /// </summary>
    public async Task Initialize(IProcessService? processService = null)
    {
        _ = _appState ?? throw new ArgumentNullException(nameof(_appState));
        _ = _appState.ClientDevice ?? throw new ArgumentNullException("_appState.ClientDevice");

        await FirmwareUpdateStart();
        
        FirmwareFileInfo file;
        try
        {
            file = await _downloader.DownloadFirmware(_appState.ClientDevice.ProductId);
            _newFirmwareVersion = file.Version;
        }
        catch (Exception e)
        {
            // A download failure ends the run here: FirmwareUpdateFailed informs app state, and
            // the updater is never started.
            await FirmwareUpdateFailed(e, "Firmware download failed", exitCode: (int)ErrorCodes.FirmwareUpdateFailedDownloadError);
            return;
        }

        _appState.UpdateClientDeviceNewFirmwareVersion(file.Version);

        var firmwareUpdater = new FirmwareUpdaterCli(processService);
        OutputWithExitCode output;
        try
        {
            // No cancellation token is given, so FirmwareUpdaterCli's ten-minute timeout is the
            // only limit. Progress lines reach app state through UpdateProgress.
            output = await firmwareUpdater.UpdateFirmware(
                _appState.ClientDevice.ProductId,
                _appState.ClientDevice.SerialNumber,
                file.Info,
                cancellationToken: default,
                updateProgress: UpdateProgress);
        }
        catch (Exception e)
        {
            // Exceptions from the runner end up here with the generic updater error code,
            // including the cancellation raised when the timeout fires.
            await FirmwareUpdateFailed(e, "Firmware update failed", exitCode: (int)ErrorCodes.FirmwareUpdateFailedUnknownFWUError);
            return;
        }

        await FirmwareUpdateFinished(output);
    }

    /// <summary>
    /// Returns true for any difference, including a device newer than required. Version equality
    /// compares every component, so a device string '1.2' (Build -1) differs from a required 1.2.0
    /// and counts as needing an update. A malformed string makes Version.Parse throw.
    /// </summary>
    public async Task<bool> IsFirmwareUpdateRequired()
    {
        _ = _appState.ClientDevice ?? throw new ArgumentNullException("_appState.ClientDevice");
        _ = _appState.ClientDevice.Firmware ?? throw new ArgumentNullException("_appState.ClientDevice.Firmware");
        _ = _appState.ClientDevice.Firmware.Version ?? throw new ArgumentNullException("_appState.ClientDevice.Firmware.Version");

        var deviceFirmwareVersion = Version.Parse(_appState.ClientDevice.Firmware.Version);
        var requiredFirmwareVersion = await GetRequiredFirmwareVersion(_appState.ClientDevice.ProductId);

        if (deviceFirmwareVersion != requiredFirmwareVersion)
        {
            _log.Warning("Current firmware version ({DeviceFirmwareVersion}) is different than required version ({RequiredFirmwareVersion}).", deviceFirmwareVersion, requiredFirmwareVersion);
            return true;
        }
        
        return false;
    }

    private void UpdateProgress(int progress)
    {
        _appState.FirmwareUpdateProgressChanged(progress);
    }

    private async Task FirmwareUpdateStart()
    {
        // The time is stamped before the analytics call, so the clock runs even if tracking fails;
        // DetailsForDevice measures durations from here.
        _updateStart = _timeService.UtcNow;
        try
        {
            var (serialNumber, deviceFirmware, newFirmware, _) = DetailsForDevice();
            await _provisioningGoogleAnalyticsFacade.TrackFirmwareUpdateStartEvent(serialNumber, deviceFirmware, newFirmware);
        }
        catch (Exception ex)
        {
            _log.Error(ex, UnexpectedExceptionMessageTemplate, ex.Message);
        }
    }

    private async Task FirmwareUpdateSuccess()
    {
        try
        {
            var (serialNumber, deviceFirmware, newFirmware, updateTime) = DetailsForDevice();
            await _provisioningGoogleAnalyticsFacade.TrackFirmwareUpdateSuccessEvent(serialNumber, deviceFirmware, newFirmware, updateTime);
        }
        catch (Exception ex)
        {
            _log.Error(ex, UnexpectedExceptionMessageTemplate, ex.Message);
        }
    }

    private async Task FirmwareUpdateFinished(OutputWithExitCode outputWithExitCode)
    {
        _log.Information("Firmware updater output: {output}", outputWithExitCode.Output);

        // A non-zero exit code counts as failure even though the process ran to completion.
        if (outputWithExitCode.ExitCode != 0)
        {
            await FirmwareUpdateFailed(outputWithExitCode);
        }
        else
        {
            await FirmwareUpdateSuccess();
        }

        // App state receives the output for both outcomes, after the analytics event.
        _appState.FirmwareUpdateFinished(outputWithExitCode);
    }

    private async Task FirmwareUpdateFailed(Exception exception, string exitMessage, int exitCode)
    {
        try
        {
            var (serial, deviceFirmware, newFirmware, updateTime) = DetailsForDevice();
            await _provisioningGoogleAnalyticsFacade.TrackFirmwareUpdateFailEvent(serial, deviceFirmware, newFirmware, updateTime, exitCode, exitMessage);
        }
        catch (Exception ex)
        {
            _log.Error(ex, UnexpectedExceptionMessageTemplate, ex.Message);
        }

        _log.Error(exception, "Firmware update failed: {exitMessage} {exitCode}", exitMessage, exitCode);
        _appState.FirmwareUpdateFailed();
    }

    /// <summary>
    /// Unlike the exception overload, this one only sends the analytics event, with the updater's
    /// exit code and no message. App state learns the result from FirmwareUpdateFinished.
    /// </summary>
    private async Task FirmwareUpdateFailed(OutputWithExitCode outputWithExitCode)
    {
        try
        {
            var (serialNumber, deviceFirmware, newFirmware, updateTime) = DetailsForDevice();
            await _provisioningGoogleAnalyticsFacade.TrackFirmwareUpdateFailEvent(serialNumber, deviceFirmware, newFirmware, updateTime, outputWithExitCode.ExitCode, null);
        }
        catch (Exception ex)
        {
            _log.Error(ex, UnexpectedExceptionMessageTemplate, ex.Message);
        }
    }

    /// <summary>
    /// The answer is cached in app state, where FirmwareDownloader also looks, so a later download
    /// reuses the same version information without another service call.
    /// </summary>
    private async Task<Version> GetRequiredFirmwareVersion(int productId)
    {
        if (_appState.RequiredFirmwareVersions.ContainsKey(productId))
        {
            return _appState.RequiredFirmwareVersions[productId].Version;
        }
        
        var firmwareInformation = await _globalModelService.GetFirmwareInformation(productId);
        
        _appState.AddRequiredFirmwareVersion(productId, firmwareInformation);
        
        return firmwareInformation.Version;
    }

    private (
        string SerialNumber, 
        string DeviceFirmware, 
        string NewFirmware, 
        double UpdateTime) 
        DetailsForDevice()
    {
        var device = _appState.ClientDevice;

        // Every caller catches and logs exceptions thrown in here, so missing device data only
        // suppresses the analytics event.
        _ = device ?? throw new ArgumentNullException(nameof(device));

        var deviceFirmware = device.Firmware.Version;

        _ = deviceFirmware ?? throw new ArgumentNullException("firmware");

        // The device's NewFirmware wins, then the downloaded version. Before either exists, as on
        // the start event, the new firmware is reported as an empty string.
        var newFirmware = device.NewFirmware?.Version ?? _newFirmwareVersion?.ToString() ?? string.Empty;

        _ = newFirmware ?? throw new ArgumentNullException(nameof(newFirmware));
        // This is the number of seconds since _updateStart, so it is near zero on the start event.
        // It means something only after FirmwareUpdateStart has stamped that field.
        var updateTimeSeconds = (_timeService.UtcNow - _updateStart).TotalSeconds;
        return (device.SerialNumber, deviceFirmware, newFirmware, updateTimeSeconds);
    }
}
