/*
 * Backs the page where a time zone and an NTP server are chosen before the clock page writes them.
 * The zone list is built once at construction from the system time zones, with every entry
 * computed for the same UTC instant. On load, the NTP server comes from the session's choice, then
 * the device's, then the default pool, and the zone is preselected from the session's or the
 * device's zone. Next stores both values in the app state and is enabled only while a zone is
 * selected, and opening the NTP editor stores the zone first.
 */
using alroZa.Core.Logging;
using alroZa.Core.Time;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone;

public partial class TimeZoneViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// Each change re-evaluates NextClickedCommand's CanExecute, which the Next button's enabled
    /// state follows.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(NextClickedCommand))]
    private CustomTimeZoneInfo? _selectedTimeZone;

    /// <summary>
    /// Empty until OnLoaded fills it.
    /// </summary>
    [ObservableProperty]
    private string _ntpServer = string.Empty;

    public TimeZoneViewModel(IAppState appState, ILog log, IProvisioningAppClientSettings settings, ITimeService timeService, IUserInterfaceState uiState)
    {
        _appState = appState;
        _log = log;
        _settings = settings;
        _uiState = uiState;

        // One instant is used for the whole list, so offsets, which can vary through the year, all
        // refer to the same moment.
        DateTime now = timeService.UtcNow;
        TimeZones = TimeZoneInfo.GetSystemTimeZones()
                                .Select(timeZone => new CustomTimeZoneInfo(now, timeZone.DisplayName, timeZone.ToPlace(), timeZone.ToOffset(now), timeZone.ToIanaId()))
                                .ToList();
    }

    public IReadOnlyList<CustomTimeZoneInfo> TimeZones { get; }

    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    [RelayCommand]
    private void OnLoaded()
    {
        IsActive = true;
        _uiState.ViewStarted(this);

        // A server assigned in this session wins over the device's own; the default pool is used
        // when neither names one.
        NtpServer = new[] { _appState.NtpServer, _appState.ClientDevice?.NtpServer }.FirstOrDefault(server => !string.IsNullOrEmpty(server))
                    ?? _settings.DefaultNtpPool;

        // The device may name a zone by any of its IANA aliases; going through the system zone
        // gives the alias the list uses.
        string? ianaId = (_appState.TimeZone ?? _appState.ClientDevice?.TimeZone)?.IanaId;
        // An empty or missing id leaves SelectedTimeZone unchanged, so Next stays disabled while
        // it is null.
        if (!string.IsNullOrEmpty(ianaId))
        {
            // Round-tripping through the system zone turns the stored id into the one the list was
            // built with, so an alias of a listed zone still matches.
            string listedIanaId = TimeZoneInfoExtension.FromIanaId(ianaId).ToIanaId();
            // When no entry matches, FirstOrDefault sets the selection to null, which disables
            // Next.
            SelectedTimeZone = TimeZones.FirstOrDefault(timeZone => timeZone.IanaId == listedIanaId);
        }
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnNtpEditClicked()
    {
        // Kept so the choice is still selected when the NTP page returns here.
        _appState.TimeZone = SelectedTimeZone;
        _uiState.NtpEdit();
    }

    [RelayCommand]
    private void OnBackClicked()
    {
        // Nothing from this page is saved: the zone and server picked here stay out of the app
        // state.
        _uiState.CancelTimeZoneConfiguration(_appState.IsRoomCodeUsed);
    }

    [RelayCommand(CanExecute = nameof(IsTimeZoneSelected))]
    private void OnNextClicked()
    {
        _log.Information("Time zone {timeZone} and NTP server {ntpServer} chosen", SelectedTimeZone?.IanaId, NtpServer);
        // Both values go into the app state before the user interface state is told, and that is
        // where the clock page's confirm step reads them.
        _appState.TimeZone = SelectedTimeZone;
        _appState.NtpServer = NtpServer;
        _uiState.TimeConfigurationCompleted();
    }

    /// <summary>
    /// CanExecute for Next; it is queried again whenever SelectedTimeZone changes, through the
    /// attribute on that field.
    /// </summary>
    private bool IsTimeZoneSelected() => SelectedTimeZone is not null;
}
