/*
 * Runs the launch screen and lets the app move on only after two independent signals have both
 * arrived: the splash animation has finished and the client configuration has been handled. Loaded
 * starts the version check when this is the single running instance, and AnimationCompleted either
 * sets its own flag or shows the another-instance error. GoToNextPage checks both flags, so
 * whichever signal arrives second triggers LaunchPageCompleted. When the server reports a newer
 * version, the flow goes to an update prompt instead of setting the configuration flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using alroZa.Core;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.Launch;

/// <summary>
/// View model for dialog <see cref="LaunchPage" />.
/// </summary>
public partial class LaunchViewModel : ObservableObject
{
    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly IProvisioningAppService _provisioningAppService;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly IUserInterfaceState _uiState;
    private readonly IApplicationUpdaterService _applicationUpdaterService;

    /// <summary>
    /// Set by AnimationCompleted; GoToNextPage needs both this and _configurationLoaded to be true.
    /// </summary>
    private bool _animationCompleted;
    /// <summary>
    /// Stays false when an update prompt or an error is shown, so the normal path never completes
    /// the page in those cases.
    /// </summary>
    private bool _configurationLoaded;

    /// <summary>
    /// Initializes a new instance of the <see cref="LaunchViewModel" /> class.
    /// </summary>
    /// <param name="uiState">State of the user interface.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="log">Log object</param>
    /// <param name="provisioningAppService">Provisioning app service</param>
    /// <param name="provisioningGoogleAnalyticsFacade">The google analytics facade to send data</param>
    /// <param name="appState">The application state.</param>
    /// <param name="applicationUpdaterService">The automatic update service</param>
    public LaunchViewModel(IUserInterfaceState uiState, IProvisioningAppClientSettings settings, ILog log, IProvisioningAppService provisioningAppService,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade, IAppState appState, IApplicationUpdaterService applicationUpdaterService)
    {
        _uiState = uiState;
        _settings = settings;
        _log = log;
        _provisioningAppService = provisioningAppService;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _appState = appState;
        _applicationUpdaterService = applicationUpdaterService;
    }

    /// <summary>
    /// Windows was loaded
    /// </summary>
    [RelayCommand]
    private async Task Loaded(CancellationToken token)
    {
        // Mark view as started
        _uiState.ViewStarted(this);

        // With more than one instance running, no configuration is loaded; AnimationCompleted then
        // shows the another-instance error instead.
        if (_appState.SingleInstance)
        {
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackInitializeAppEvent("without_login"));
            await LoadClientConfiguration();
        }

        // Without the animation, nothing else would raise AnimationCompleted, so it is run
        // directly once configuration loading has been awaited.
        if (_settings.SkipSplashScreenAnimation)
        {
            AnimationCompletedCommand.Execute(null);
        }
    }

    /// <summary>
    /// Animation was completed
    /// </summary>
    [RelayCommand]
    private void AnimationCompleted()
    {
        // The instance check is repeated here because this command is also raised by the view when
        // the animation ends, not only from Loaded.
        if (_appState.SingleInstance)
        {
            _animationCompleted = true;
            GoToNextPage();
        }
        else
        {
            _uiState.ShowAnotherInstanceRunningError();
        }
    }

    /// <summary>
    /// Window was unloaded
    /// </summary>
    [RelayCommand]
    private void Unloaded()
    {
        // Mark view as finished
        _uiState.ViewFinished(this);
    }

    /// <summary>
    /// Called from both completion paths; it does nothing until the second of the two flags is set.
    /// </summary>
    private void GoToNextPage()
    {
        if (_animationCompleted && _configurationLoaded)
        {
            _uiState.LaunchPageCompleted();
        }
    }

    /// <summary>
    /// The upgrade event is queued before the link is checked, so it is tracked even if the check
    /// rejects the link.
    /// </summary>
    private async Task DownloadNewVersionAndCloseApp(string downloadLink)
    {
        _log.Information("Download clicked.");
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackAppUpgradeEvent());

        Arg.NotNullOrEmpty(downloadLink, nameof(downloadLink));
        await _applicationUpdaterService.PerformUpdate(downloadLink);
    }

    /// <summary>
    /// Completes the launch page directly, without the _animationCompleted/_configurationLoaded
    /// gate in GoToNextPage.
    /// </summary>
    private void SkipNewVersion()
    {
        _log.Information("Skip clicked. Skipping new version.");
        _uiState.LaunchPageCompleted();
    }

    private async Task LoadClientConfiguration()
    {
        // Counts as a successful load, so only the animation is still needed to continue.
        if (_settings.SkipAppVersionCheck)
        {
            _configurationLoaded = true;
            GoToNextPage();
            return;
        }

        var appVersion = _settings.ProvisioningAppVersion.ToString();
        try
        {
            var configurationResponse = await _provisioningAppService.GetClientConfiguration(appVersion);

            _appState.ClientConfiguration = new ClientConfiguration(configurationResponse.CurrentVersion, configurationResponse.IsCurrentVersionDeprecated,
                configurationResponse.IsNewerVersionAvailable, configurationResponse.LatestVersion, configurationResponse.LatestVersionDownloadLink);

            // Newer and not deprecated means an optional update: the user may download it or skip
            // it. Deprecated without a newer version falls through to the last branch and
            // continues normally.
            if (configurationResponse.IsNewerVersionAvailable && !configurationResponse.IsCurrentVersionDeprecated)
            {
                // This exception is caught by the catch below, so a missing link ends in the
                // internet connection error.
                if (configurationResponse.LatestVersionDownloadLink == null)
                {
                    throw new InvalidOperationException("LatestVersionDownloadLink cannot be null if newer version is available");
                }

                _log.Information("New version of the app is available - current version: {0}, available version: {1}", configurationResponse.CurrentVersion,
                    configurationResponse.LatestVersion);

                // The ErrorDetails parameter is ignored; the lambda uses the download link from
                // the response.
                var downloadAction = new AsyncRelayCommand<ErrorDetails>(_ => DownloadNewVersionAndCloseApp(configurationResponse.LatestVersionDownloadLink));

                var cancelAction = new RelayCommand<ErrorDetails>(_ => { SkipNewVersion(); });

                _uiState.ShowNewAppVersionAvailable(downloadAction, cancelAction);
            }
            else if (configurationResponse.IsNewerVersionAvailable && configurationResponse.IsCurrentVersionDeprecated)
            {
                // Like the optional case, a missing link ends in the catch block and the
                // connection error.
                if (configurationResponse.LatestVersionDownloadLink == null)
                {
                    throw new InvalidOperationException("LatestVersionDownloadLink cannot be null if newer version is available");
                }

                _log.Information("Current version of the app is outdated ({0}) - update required to version {1}", configurationResponse.CurrentVersion,
                    configurationResponse.LatestVersion);

                var downloadAction = new AsyncRelayCommand<ErrorDetails>(_ => DownloadNewVersionAndCloseApp(configurationResponse.LatestVersionDownloadLink));

                // Only a download action is passed, so the user has no way to skip a required
                // update.
                _uiState.ShowApplicationDeprecatedError(downloadAction);
            }
            else
            {
                // No newer version: configuration is done, and the page advances once the
                // animation has also finished.
                _configurationLoaded = true;
                GoToNextPage();
            }
        }
        catch (Exception ex)
        {
            // Every failure, including the request call and the missing-link checks above, is
            // reported to the user as a connection problem.
            _log.Error(ex, "Exception thrown when retrieving client configuration for version {0}", appVersion);
            _uiState.ShowInternetConnectionError();
        }
    }
}
