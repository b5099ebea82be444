/*
 * Keeps the app state's view of the connected device's local clock current. StartSyncingTime reads
 * the device time zone and time once, records how far the device lags the host, then starts a
 * one-second timer. On each tick the code either extrapolates device time from the host clock and
 * the stored offset or, once the stopwatch passes the configured interval, re-reads the device
 * time and restarts the stopwatch. StopSyncingTime, which Dispose also calls, stops the timer and
 * clears the stopwatch.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;

using alroZa.Core.Time;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

using Fenlario.NET.Sdk.Core.Types;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;
public class SyncTimeFromDeviceTimer(ISdkDeviceManipulator sdkDeviceManipulator, ITimeService timeService, IAppState appState) : ISyncTimeFromDeviceTimer, IDisposable
{
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator = sdkDeviceManipulator;
    private readonly ITimeService _timeService = timeService;
    private readonly IAppState _appState = appState;
    private System.Timers.Timer? _hostSyncTimer;
    private Stopwatch? _deviceSyncStopWatch;
    private IDevice? _sdkDevice;
    private TimeZoneInfo? _timeZoneInfo;
    /// <summary>
    /// Host UTC minus device UTC in seconds, so a positive value means the device is behind. For
    /// example, a host at 12:00:10 and a device at 12:00:04 give 6, and HostSync then shows host
    /// time minus 6 seconds.
    /// </summary>
    private double _deviceBehindHostInSeconds;


    public async Task StartSyncingTime()
    {
        // With no client device there is nothing to read, so no timer is started and no ticks ever
        // occur.
        if (_appState?.ClientDevice is null)
        {
            return;
        }

        _sdkDevice = _sdkDeviceManipulator.GetDeviceBySerialNumber(_appState.ClientDevice.SerialNumber);
        var timeZone = await _sdkDeviceManipulator.GetTimeZone(_sdkDevice);
        _timeZoneInfo = TimeZoneInfoExtension.FromIanaId(timeZone);
        _appState.UpdateTimeZone(new CustomTimeZoneInfo(_timeService.UtcNow, _timeZoneInfo.DisplayName, _timeZoneInfo.ToPlace(), _timeZoneInfo.ToOffset(_timeService.UtcNow), timeZone));

        // The first device read finishes before the timer exists, so the first tick already has an
        // offset to apply.
        await DeviceSync();

        _deviceSyncStopWatch = new();
        _deviceSyncStopWatch.Start();


        _hostSyncTimer = new System.Timers.Timer(1000);
        _hostSyncTimer.Elapsed += SyncDeviceTime;
        _hostSyncTimer.Start();
    }

    public void StopSyncingTime()
    {
        if (_hostSyncTimer is not null)
        {
            _hostSyncTimer.Stop();
            _hostSyncTimer.Elapsed -= SyncDeviceTime;
            _hostSyncTimer.Dispose();
        }

        if (_deviceSyncStopWatch is not null)
        {
            _deviceSyncStopWatch.Stop();
            _deviceSyncStopWatch = null;
        }
    }

    private bool disposedValue;

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                StopSyncingTime();
            }

            disposedValue = true;
        }
    }

    private void SyncDeviceTime(object? sender, ElapsedEventArgs e)
    {
        // Skips ticks that arrive after StopSyncingTime has cleared the stopwatch.
        if (_timeZoneInfo is null || _deviceSyncStopWatch is null)
        {
            return;
        }

        if (_deviceSyncStopWatch.ElapsedMilliseconds > Constants.DeviceTimeSyncIntervalInMilliseconds)
        {
            // The device read is not awaited here, so ticks that run before it completes keep
            // using the previous offset.
            TaskHelper.RunAndForget(() => DeviceSync());
            _deviceSyncStopWatch.Restart();
        }
        else
        {
            HostSync();
        }
    }

    private async Task DeviceSync()
    {
        if (_sdkDevice == null || _timeZoneInfo is null)
        {
            return;
        }

        var time = await _sdkDeviceManipulator.GetLastDateTime(_sdkDevice);
        var hostTime = _timeService.UtcNow;

        _deviceBehindHostInSeconds = (hostTime - time).TotalSeconds;
        _appState.UpdateClientDeviceDateTime(TimeZoneInfo.ConvertTimeFromUtc(time, _timeZoneInfo));
    }


    private void HostSync()
    {
        if (_timeZoneInfo is null)
        {
            return;
        }

        var now = _timeService.UtcNow.AddSeconds(-_deviceBehindHostInSeconds);
        _appState.UpdateClientDeviceDateTime(TimeZoneInfo.ConvertTimeFromUtc(now, _timeZoneInfo));
    }
}
