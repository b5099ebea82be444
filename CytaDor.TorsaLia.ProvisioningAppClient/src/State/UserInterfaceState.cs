using System;
using System.Collections.Generic;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Views;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.DownloadCertificate;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.UploadCertificate;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ChooseNetworkType;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConfigureEthernet;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConnectEthernet;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyQuestion;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyServerConfiguration;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.AddWifi;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.ConfigureWifi;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.SelectWifi;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectDevice;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectToOrganization;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.CreateMeetingRoom;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.EnrollDevice;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.FirmwareUpdate;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.GenericError;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.Launch;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.LinkDeviceToRoom;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.Room;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.RoomCompleted;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.Clock;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.ConfigureNtp;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.State;

[RegisterAsGlobalSingleton]
public partial class UserInterfaceState : ObservableRecipient,
                                          IUserInterfaceState,
                                          IErrorPresentingAware,
                                          IErrorHandlingAware,
                                          IRecipient<ExceptionRaisedMessage>,
                                          IRecipient<DeviceEnrollmentStateChangedMessage>
{
    /// <summary>
    /// Only the navigation service and the error handling service decide what appears on screen.
    /// The navigation service drives the page frame and its history, and the error service drives
    /// the separate generic error frame.
    /// </summary>
    private readonly ILog _log;
    private readonly IErrorHandlingService _errorHandlerService;
    private readonly INavigationService _navigationService;
    private readonly IResourceProvider _resourceProvider;
    /// <summary>
    /// Used only in ShellViewInitialized, to look up the shell window when that method is called.
    /// </summary>
    private readonly IAlrozaServiceProvider _serviceProvider;
    /// <summary>
    /// Used only when the user exits from the incompatible firmware error, to record the abandoned
    /// update.
    /// </summary>
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    /// <summary>
    /// The toolkit generates public properties with change notification for these fields. The
    /// visibility flags are set by ViewStarted, by LaunchPageCompleted, by the device disconnected
    /// handler and by the startup error methods.
    /// </summary>
    [ObservableProperty] private bool _navigationVisible;
    [ObservableProperty] private bool _backgroundVisible;
    [ObservableProperty] private bool _progressBarVisible;
    /// <summary>
    /// Kept within 0 to 100. ViewStarted sets it from the page's step value, and enrollment state
    /// messages add small increments to it.
    /// </summary>
    [ObservableProperty] private double _progressBarValue;
    /// <summary>
    /// Starts true and is not changed anywhere in this class.
    /// </summary>
    [ObservableProperty] private bool _exitEnabled = true;
    /// <summary>
    /// Acts as the gate for enrollment progress. The StartingEnrollment message sets it and
    /// DeviceEnrolled clears it, so only messages that arrive between those two events move the
    /// bar.
    /// </summary>
    [ObservableProperty] private bool _enrollmentStarted;
    /// <summary>
    /// True only while the device is being reconfigured after enrollment.
    /// TimeReconfigurationStarted sets it, and RoomCreated, RoomCompleted and the detach handler
    /// clear it.
    /// </summary>
    [ObservableProperty] private bool _enrollmentFinished;
    [ObservableProperty] private string _interimRoomName;

    public UserInterfaceState(ILog log,
                              IErrorHandlingService errorHandlerService,
                              INavigationService navigationService,
                              IResourceProvider resourceProvider,
                              IAlrozaServiceProvider serviceProvider,
                              IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        _log = log;
        _errorHandlerService = errorHandlerService;
        _navigationService = navigationService;
        _resourceProvider = resourceProvider;
        _serviceProvider = serviceProvider;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;

        // Activating the recipient registers this singleton with the messenger for the exception
        // and enrollment state messages it implements. Without it neither Receive method is
        // called.
        IsActive = true;
    }

    /// <summary>
    /// Set to true by each EAP method choice and by the two credential answers. It is set back to
    /// false when the user cancels the ethernet connection, the credentials page or the certificate
    /// download.
    /// </summary>
    public bool AuthenticationQuestionAnswered { get; set; }

    /// <summary>
    /// This is the default label that ShowDeviceDisconnectedError uses when the caller passes none.
    /// </summary>
    public string DeviceDisconnectedCommandLabel
        => Resources.Errors_DeviceDisconnected_DefaultAction;

    /// <summary>
    /// The new height is sent as a message through the default weak reference messenger instead of
    /// being set here, so whichever recipient handles WindowHeightChangedMessage applies it.
    /// </summary>
    public void ChangeWindowHeight(double windowHeight)
        => WeakReferenceMessenger.Default.Send(new WindowHeightChangedMessage(windowHeight));

    /// <summary>
    /// Besides finishing a normal enrollment, this method is also where every cancel or approve
    /// handler goes while EnrollmentFinished is set. It leaves EnrollmentFinished unchanged, so the
    /// reconfiguration mode still holds on the room page.
    /// </summary>
    public void DeviceEnrolled()
    {
        // Clearing this stops later enrollment state messages from moving the progress bar.
        EnrollmentStarted = false;

        _log.Information("Device enrolled successfully. Application switching to room page");

        // Each page is addressed by its view model's full type name. ViewRestored compares against
        // this same string form.
        _navigationService.NavigateTo(typeof(RoomViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Clearing the reconfiguration flag here means the next device's pages take the normal setup
    /// branches again and reset the bar on each page.
    /// </summary>
    public void DeviceSuccessfullyDetachedAfterRoomCompletion(ClientDevice device)
    {
        EnrollmentFinished = false;

        _log.Information("Device was detached successfully after room completion. Application switching to 'Connect device' page.");

        // History is cleared so that going back after detaching cannot return to the finished
        // room's pages.
        _navigationService.NavigateTo(typeof(ConnectDeviceViewModel)
                                          .FullName,
                                      data: null,
                                      clearHistory: true);
    }

    /// <summary>
    /// This sends the user back to the cable step from whichever page was open, and it passes no
    /// transient data.
    /// </summary>
    public void EthernetConnectionLost()
    {
        _log.Information("Ethernet cable was removed. Navigating to the Connect ethernet page");

        _navigationService.NavigateTo(typeof(ConnectEthernetViewModel)
                                          .FullName);
    }

    /// <summary>
    /// The flag chooses between linking the device to an existing room and creating a new one.
    /// CancelTimeZoneConfiguration uses the same flag to return to whichever of those two pages the
    /// user came from.
    /// </summary>
    public void OrganizationConnected(bool isRoomCodeUsed)
    {
        if (isRoomCodeUsed)
        {
            _log.Information("Application switching to link device to room page");

            _navigationService.NavigateTo(typeof(LinkDeviceToRoomViewModel)
                                              .FullName);
        }
        else
        {
            _log.Information("Application switching to create room page");

            _navigationService.NavigateTo(typeof(CreateMeetingRoomViewModel)
                                              .FullName);
        }
    }

    /// <summary>
    /// In the proxy branch, the question page leads to the server configuration page when a proxy
    /// is needed. Cancelling that configuration returns to the question, and finishing it moves on
    /// to enrollment.
    /// </summary>
    public void ProxyConfigurationCanceled()
    {
        _log.Information("Proxy configuration canceled. Application switching to Proxy question page");

        _navigationService.NavigateTo(typeof(ProxyQuestionViewModel)
                                          .FullName);
    }

    public void ProxyConfigurationFinished()
    {
        _log.Information("Proxy configuration finished. Application switching to Enroll device page");

        _navigationService.NavigateTo(typeof(EnrollDeviceViewModel)
                                          .FullName);
    }

    public void ProxyConfigurationRequired()
    {
        _log.Information("Proxy configuration required. Application switching to Proxy Server Configuration page");

        _navigationService.NavigateTo(typeof(ProxyServerConfigurationViewModel)
                                          .FullName);
    }

    /// <summary>
    /// This method sets the main window height directly from a resource, whereas ChangeWindowHeight
    /// sends a message. It does not go through the dispatcher, so callers must already be on the UI
    /// thread.
    /// </summary>
    public void RestoreDefaultWindowHeight()
    {
        // The resource must be boxed as a double. Any other type makes this cast throw.
        double windowHeight = (double)_resourceProvider.GetResource("Variables.Window.Height");
        Application.Current.MainWindow.Height = windowHeight;
    }

    /// <summary>
    /// Clearing the flag here keeps a reconfiguration mode from carrying over into the room
    /// completed page and the next device.
    /// </summary>
    public void RoomCompleted()
    {
        EnrollmentFinished = false;

        _log.Information("Room completed. Application switching to Room completed page.");

        _navigationService.NavigateTo(typeof(RoomCompletedViewModel)
                                          .FullName);
    }

    public void RoomCreated()
    {
        // A newly created room starts a fresh setup flow, so any earlier reconfiguration mode is
        // cleared.
        EnrollmentFinished = false;

        GoToTimeZoneViewModel();
    }

    /// <summary>
    /// Starts the whole flow and must be called once the shell window exists.
    /// </summary>
    public void ShellViewInitialized()
    {
        _log.Information("Shell view initialized");

        // The window is resolved at this point instead of being injected, so the lookup happens
        // only when the shell reports that it is ready.
        IShellWindow shellWindow = _serviceProvider.Resolve<IShellWindow>();

        // Both frames must be set before the first NavigateTo. Otherwise the launch page and any
        // error have no frame to appear in.
        _navigationService.Initialize(shellWindow.GetNavigationFrame());
        _errorHandlerService.Initialize(shellWindow.GetGenericErrorFrame());

        // The launch page is the first page. LaunchPageCompleted then moves the flow on to Connect
        // device.
        _navigationService.NavigateTo(typeof(LaunchViewModel)
                                          .FullName);
    }

    public void TimeReconfigurationStarted()
    {
        // Setting this before navigating makes the time pages and their cancel or approve handlers
        // return to the room page rather than continue setup.
        EnrollmentFinished = true;

        GoToTimeZoneViewModel();
    }

    /// <summary>
    /// Going back from the clock approval page to the time zone page leaves EnrollmentFinished as
    /// it is, so a reconfiguration stays a reconfiguration.
    /// </summary>
    public void ClockPageChangeClicked()
        => GoToTimeZoneViewModel();

    public void CancelTimeZoneConfiguration(bool isRoomCodeUsed)
    {
        // EnrollmentFinished marks a reconfiguration made after enrollment. Cancelling then
        // returns to the room page through DeviceEnrolled instead of going back into the setup
        // flow.
        if (EnrollmentFinished)
        {
            DeviceEnrolled();
            return;
        }

        // The target page reads this entry through RestoredViewTransientData, so it can restore
        // the room name the user had typed before moving forward.
        KeyValuePair<string, bool> restoreRoomNameTransientData = new("restoreRoomName", true);

        // The same isRoomCodeUsed value that OrganizationConnected used picks the page to return
        // to, so the user lands back on the page they left.
        if (isRoomCodeUsed)
        {
            _log.Information("Application switching back to link device to room page");

            _navigationService.NavigateTo(typeof(LinkDeviceToRoomViewModel)
                                              .FullName,
                                          restoreRoomNameTransientData);
        }
        else
        {
            _log.Information("Application switching back to create room page");
            _navigationService.NavigateTo(typeof(CreateMeetingRoomViewModel)
                                              .FullName,
                                          restoreRoomNameTransientData);
        }
    }

    /// <summary>
    /// This follows the same rule as the time zone cancel: it returns to the room page while
    /// EnrollmentFinished is set and to the network type choice otherwise.
    /// </summary>
    public void CancelWifiSelection()
    {
        if (EnrollmentFinished)
        {
            DeviceEnrolled();
            return;
        }

        _log.Information("Application switching back to create room page");

        _navigationService.NavigateTo(typeof(ChooseNetworkTypeViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Opens the page for the network picked on the selection page. WifiConfigurationCancelled
    /// leads back to the selection page.
    /// </summary>
    public void ConfigureWifi()
    {
        _log.Information("Application switching back to Wifi configuration page");

        _navigationService.NavigateTo(typeof(ConfigureWifiViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Opens the page for entering a network by hand. It is reached from the wifi selection step.
    /// </summary>
    public void AddWifi()
    {
        _log.Information("Application switching back to add Wifi page");

        _navigationService.NavigateTo(typeof(AddWifiViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Once the time zone or NTP settings are set, the user approves them on the clock page before
    /// the flow continues.
    /// </summary>
    public void TimeConfigurationCompleted()
    {
        _log.Information("Application switching to time configuration approval page");

        _navigationService.NavigateTo(typeof(ClockViewModel)
                                          .FullName);
    }

    /// <summary>
    /// In normal setup, an approved time leads to the network step. During reconfiguration it ends
    /// on the room page.
    /// </summary>
    public void TimeConfigurationApproved()
    {
        if (EnrollmentFinished)
        {
            DeviceEnrolled();
            return;
        }

        _log.Information("Application switching to choose network type page");

        _navigationService.NavigateTo(typeof(ChooseNetworkTypeViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Choosing ethernet starts with the cable step. Its cancel, EthernetConnectionCanceled,
    /// returns to this choice and resets the authentication answer.
    /// </summary>
    public void EthernetConnectionPicked()
    {
        _log.Information("Application switching to Connect ethernet page");

        _navigationService.NavigateTo(typeof(ConnectEthernetViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Choosing wifi starts with network selection. CancelWifiSelection leads back to the network
    /// type choice.
    /// </summary>
    public void WifiConnectionPicked()
    {
        _log.Information("Application switching to select wifi network page");

        _navigationService.NavigateTo(typeof(SelectWifiViewModel)
                                          .FullName);
    }

    public void NetworkCredentialsRequired()
    {
        _log.Information("Application switching to configure ethernet page");

        // Recording the answer here lets the ethernet pages know the authentication question was
        // already handled. Each cancel path clears it again.
        AuthenticationQuestionAnswered = true;

        _navigationService.NavigateTo(typeof(ConfigureEthernetViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Records the answer but does not navigate, so the caller decides which page comes next.
    /// </summary>
    public void EthernetCredentialsNotRequired()
        => AuthenticationQuestionAnswered = true;

    /// <summary>
    /// A working connection leads to the proxy question, which is also where the None EAP choice
    /// and the certificate upload end up.
    /// </summary>
    public void NetworkConnectionEstablished()
    {
        _log.Information("Ethernet connection established. Application switching to Proxy question page");

        _navigationService.NavigateTo(typeof(ProxyQuestionViewModel)
                                          .FullName);
    }

    public void EthernetConnectionCanceled()
    {
        _log.Information("Ethernet connection back button. Application switching to Choose network type page");
        // Going back to the network type choice forgets the earlier authentication answer.
        AuthenticationQuestionAnswered = false;
        _navigationService.NavigateTo(typeof(ChooseNetworkTypeViewModel)
                                          .FullName);
    }

    public void EthernetCredentialsCanceled()
    {
        _log.Information("Ethernet credentials configuration canceled. Application switching to Connect ethernet page");

        AuthenticationQuestionAnswered = false;

        // Credentials is passed back so the Connect ethernet page reselects the method that led to
        // the credentials page.
        KeyValuePair<string, EapMethod> restoreEapMethodTransientData = new("restoreSelectedEapMethod", EapMethod.Credentials);

        _navigationService.NavigateTo(typeof(ConnectEthernetViewModel)
                                          .FullName,
                                      restoreEapMethodTransientData);
    }

    /// <summary>
    /// After a successful update, the flow continues at the organization step, the same page
    /// ViewFinished falls back to when it has no history.
    /// </summary>
    public void FirmwareUpdated()
    {
        _log.Information("Firmware updated successfully. Application switching to ConnectToOrganization page");

        _navigationService.NavigateTo(typeof(ConnectToOrganizationViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Returning from NTP configuration goes to the time zone page, and NtpEdit goes the other way.
    /// </summary>
    public void NtpAssigned()
    {
        _log.Information("Application switching to time zone page");

        _navigationService.NavigateTo(typeof(TimeZoneViewModel)
                                          .FullName);
    }

    public void NtpEdit()
    {
        _log.Information("Application switching to Configure Ntp page");

        _navigationService.NavigateTo(typeof(ConfigureNtpViewModel)
                                          .FullName);
    }

    /// <summary>
    /// The clock approval page comes just before the network type choice in setup, so cancelling
    /// the network step returns there.
    /// </summary>
    public void NetworkConfigurationCanceled()
    {
        _log.Information("Network configuration canceled. Application switching to Clock page");

        _navigationService.NavigateTo(typeof(ClockViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Each of the three EAP choices marks the authentication question as answered. None skips the
    /// credential and certificate pages and goes straight to the proxy question.
    /// </summary>
    public void NoneSelectedAsEapMethod()
    {
        AuthenticationQuestionAnswered = true;

        _log.Information("Authentication protocol - None selected. Application switching to Proxy question page");

        _navigationService.NavigateTo(typeof(ProxyQuestionViewModel)
                                          .FullName);
    }

    public void CredentialsSelectedAsEapMethod()
    {
        AuthenticationQuestionAnswered = true;

        _log.Information("Authentication protocol - Credentials selected. Application switching to Configure ethernet page");

        _navigationService.NavigateTo(typeof(ConfigureEthernetViewModel)
                                          .FullName);
    }

    public void CertificatesSelectedAsEapMethod()
    {
        AuthenticationQuestionAnswered = true;

        _log.Information("Authentication protocol - Certificates selected. Application switching to Download certificate page");

        _navigationService.NavigateTo(typeof(DownloadCertificateViewModel)
                                          .FullName);
    }

    /// <summary>
    /// The certificate branch has two steps: download first, then upload. Each step's cancel goes
    /// back one step.
    /// </summary>
    public void CertificateDownloaded()
    {
        _log.Information("Application switching to Upload certificate page");

        _navigationService.NavigateTo(typeof(UploadCertificateViewModel)
                                          .FullName);
    }

    public void DownloadCertificateCanceled()
    {
        AuthenticationQuestionAnswered = false;

        _log.Information("Application switching to Connect Ethernet page");

        // Certificates is passed back because the certificate pages are reached only by choosing
        // certificates as the EAP method.
        KeyValuePair<string, EapMethod> restoreEapMethodTransientData = new("restoreSelectedEapMethod", EapMethod.Certificates);

        _navigationService.NavigateTo(typeof(ConnectEthernetViewModel)
                                          .FullName,
                                      restoreEapMethodTransientData);
    }

    /// <summary>
    /// The flag is left set here because the user is still inside the certificate branch. Only the
    /// download cancel resets it.
    /// </summary>
    public void UploadCertificateCanceled()
    {
        _log.Information("Upload certificate canceled. Switching to Download certificate page.");

        _navigationService.NavigateTo(typeof(DownloadCertificateViewModel)
                                          .FullName);
    }

    public void CertificateUploaded()
    {
        _log.Information("Network certificates configured. Application switching to Proxy question page");

        _navigationService.NavigateTo(typeof(ProxyQuestionViewModel)
                                          .FullName);
    }

    /// <summary>
    /// This is the IErrorHandlingAware entry point. It rejects null before the details reach the UI
    /// dispatcher.
    /// </summary>
    public void HandleError(ErrorDetails errorDetails)
    {
        ArgumentNullException.ThrowIfNull(errorDetails);

        ShowError(errorDetails);
    }

    /// <summary>
    /// Every exception message is shown as the same generic unknown error, whatever exception it
    /// carries.
    /// </summary>
    public void Receive(ExceptionRaisedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        // Replying true tells the sender that the exception was handled here and shown as the
        // generic error.
        message.Reply(true);

        HandleError(new ErrorDetails((int)ErrorCodes.UnknownError,
                                     Resources.Errors_UnknownError_Header,
                                     Resources.Errors_UnknownError_Copy,
                                     Resources.Errors_UnknownError_Action));
    }

    /// <summary>
    /// For each enrollment state message, the state is logged and the bar may then move forward by
    /// a capped share of the state's mapped value.
    /// </summary>
    public void Receive(DeviceEnrollmentStateChangedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        _log.Information("Received {message}: {state}", message.GetType().Name, message.Value.State);

        // Only StartingEnrollment turns on progress tracking. That state is not listed in
        // MapEnrollmentStateToProgresValue, so it maps to 0 and adds nothing by itself.
        if (message.Value.State == DeviceEnrollmentState.StartingEnrollment)
        {
            EnrollmentStarted = true;
        }

        // State messages that arrive before StartingEnrollment, or after DeviceEnrolled clears the
        // flag, are logged but never move the bar.
        if (!EnrollmentStarted)
        {
            return;
        }

        // Each enrollment state adds a share of its mapped value to the bar rather than setting
        // it. The share is 15 percent of the mapped value, capped at 20. For example, with the bar
        // at 80 on the enroll page, RegisteringInDps (85) adds 12.75, giving 92.75.
        const double scaleFactor = .15;
        // The cap of 20 limits a single message to a fifth of the bar, even for the 100 mapped to
        // an IoT Hub connection.
        double resultIncrement = Math.Clamp(scaleFactor * MapEnrollmentStateToProgresValue(message.Value.State), 0, 20);
        // The lower bound is the current value, so enrollment messages can only move the bar
        // forward. The upper bound keeps the sum of many increments from passing 100.
        ProgressBarValue = Math.Clamp(ProgressBarValue + resultIncrement, ProgressBarValue, 100);
    }

    /// <summary>
    /// Only two view models react when they finish. Any other view model is logged and has no other
    /// effect.
    /// </summary>
    public void ViewFinished(object viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);

        _log.Information("View finished: {viewModel}", viewModel.GetType().Name);

        switch (viewModel)
        {
            case GenericErrorViewModel:
            {
                // Finishing the generic error view causes no navigation, so the user stays where
                // the error left them.
                break;
            }
            case ConnectDeviceViewModel:
            {
                // When the device is reconnected, the user returns to the page that was open
                // before. With no history, the flow resumes at the organization step.
                string route = _navigationService.LastVisitedPage ?? typeof(ConnectToOrganizationViewModel).FullName;

                // The route is a full type name, either taken from the navigation history or set
                // by the fallback above.
                _navigationService.NavigateTo(route);

                break;
            }
        }
    }

    /// <summary>
    /// Runs each time a page appears and first sets which shell areas are visible. Pages not
    /// listed, such as the generic error view, keep whatever visibility the previous page set.
    /// </summary>
    public void ViewStarted(object viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);

        _log.Information("View started: {viewModel}", viewModel.GetType().Name);

        switch (viewModel)
        {
            // These pages show the navigation and background but no progress bar, because they sit
            // outside the numbered setup steps.
            case ConnectDeviceViewModel or RoomCompletedViewModel:
            {
                NavigationVisible = true;
                BackgroundVisible = true;
                ProgressBarVisible = false;

                break;
            }
            case ChooseNetworkTypeViewModel or
                 ClockViewModel or
                 ConfigureEthernetViewModel or
                 ConnectEthernetViewModel or
                 ConfigureNtpViewModel or
                 ConfigureWifiViewModel or
                 ConnectToOrganizationViewModel or
                 CreateMeetingRoomViewModel or
                 LinkDeviceToRoomViewModel or
                 DownloadCertificateViewModel or
                 EnrollDeviceViewModel or
                 FirmwareUpdateViewModel or
                 ProxyQuestionViewModel or
                 ProxyServerConfigurationViewModel or
                 SelectWifiViewModel or
                 TimeZoneViewModel or
                 UploadCertificateViewModel or
                 AddWifiViewModel:
            {
                NavigationVisible = true;
                BackgroundVisible = true;
                ProgressBarVisible = true;

                break;
            }
            // The launch page takes the whole window with no navigation, background or progress
            // bar.
            case LaunchViewModel:
            {
                NavigationVisible = false;
                BackgroundVisible = false;
                ProgressBarVisible = false;

                break;
            }
            // The room page keeps navigation but drops the setup background and progress bar.
            case RoomViewModel:
            {
                NavigationVisible = true;
                BackgroundVisible = false;
                ProgressBarVisible = false;

                break;
            }
        }

        // While EnrollmentFinished is set, meaning the time is being reconfigured after
        // enrollment, page changes keep the current bar value instead of resetting it to the
        // page's step value.
        if (!EnrollmentFinished)
        {
            // The clamp keeps a page's step value within 0 to 100. For a page without its own
            // value, the mapping returns the current bar, so the value does not change.
            ProgressBarValue = Math.Clamp(MapViewModelToProgressValue(viewModel), 0, 100);
        }
    }

    /// <summary>
    /// Pages that have their own step value report it through a static ProgressBarValue.
    /// RoomViewModel maps to 100. TimeZoneViewModel maps to 100 during reconfiguration and 60
    /// otherwise. Every other view model, for example ClockViewModel, returns the current bar, so
    /// after the time zone page at 60 the clock page stays at 60.
    /// </summary>
    public double MapViewModelToProgressValue(object viewModel)
    {
        return viewModel switch
        {
            ConnectToOrganizationViewModel => ConnectToOrganizationViewModel.ProgressBarValue,
            CreateMeetingRoomViewModel => CreateMeetingRoomViewModel.ProgressBarValue,
            LinkDeviceToRoomViewModel => LinkDeviceToRoomViewModel.ProgressBarValue,
            ConnectEthernetViewModel => ConnectEthernetViewModel.ProgressBarValue,
            ConfigureEthernetViewModel => ConfigureEthernetViewModel.ProgressBarValue,
            EnrollDeviceViewModel => EnrollDeviceViewModel.ProgressBarValue,
            RoomViewModel => 100,
            TimeZoneViewModel => EnrollmentFinished ? 100 : 60,
            ConfigureNtpViewModel => ConfigureNtpViewModel.ProgressBarValue,
            _ => ProgressBarValue
        };
    }

    /// <summary>
    /// This maps 21 states in steps of 5 from 0 to 100, in the order enrollment goes through them.
    /// Any state not listed, including StartingEnrollment, maps to 0.
    /// </summary>
    public double MapEnrollmentStateToProgresValue(DeviceEnrollmentState deviceEnrollmentState)
    {
        return deviceEnrollmentState switch
        {
            DeviceEnrollmentState.Default => 0,
            DeviceEnrollmentState.StoppingAgent => 5,
            DeviceEnrollmentState.AgentStopped => 10,
            DeviceEnrollmentState.ConfiguringDeviceTimeAndNtp => 15,
            DeviceEnrollmentState.DeviceTimeAndNtpConfigurationSuccessful => 20,
            DeviceEnrollmentState.GettingDeviceCertificate => 25,
            DeviceEnrollmentState.GettingDeviceCertificateSucceeded => 30,
            DeviceEnrollmentState.InitiatingClaimingDevice => 35,
            DeviceEnrollmentState.ClaimingDeviceInitiated => 40,
            DeviceEnrollmentState.UploadingCertificate => 45,
            DeviceEnrollmentState.CertificateSuccessfullyUploadedToDevice => 50,
            DeviceEnrollmentState.SettingTorsaLiaConfigurationInstallFlag => 55,
            DeviceEnrollmentState.TorsaLiaConfigurationInstallFlagSet => 60,
            DeviceEnrollmentState.InitiatingAgentStart => 65,
            DeviceEnrollmentState.AgentStartInitiated => 70,
            DeviceEnrollmentState.ListeningForAgentEvents => 75,
            DeviceEnrollmentState.AgentStarted => 80,
            DeviceEnrollmentState.RegisteringInDps => 85,
            DeviceEnrollmentState.DpsRegistrationSuccessful => 90,
            DeviceEnrollmentState.ConnectingToIotHub => 95,
            DeviceEnrollmentState.IotHubConnectionSuccessful => 100,
            _ => 0
        };
    }

    /// <summary>
    /// Because only full type names are compared, any instance of the last visited page's type
    /// counts as restored.
    /// </summary>
    public bool ViewRestored(object viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);

        // A view counts as restored only when it is the last visited page, compared by full type
        // name. Transient data is never handed to any other page.
        return _navigationService.LastVisitedPage == viewModel.GetType().FullName;
    }

    public object RestoredViewTransientData(object viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);

        // Returns null when the page was not reached by going back to it, so pages can treat null
        // as a fresh visit.
        if (!ViewRestored(viewModel))
        {
            return null;
        }

        return _navigationService.LastVisitedPageTransientData;
    }

    /// <summary>
    /// A retry restarts from the network type choice rather than the enroll page, so the network
    /// and proxy steps run again before enrollment.
    /// </summary>
    public void RetryEnrollment()
    {
        _log.Information("Application retrying enrollment. Switching to Choose network type page");

        _navigationService.NavigateTo(typeof(ChooseNetworkTypeViewModel)
                                          .FullName);
    }

    /// <summary>
    /// This reverses ShowError by hiding the error frame and then showing the page content again.
    /// Dispatcher.Invoke lets background threads call it and blocks them until the UI thread has
    /// finished.
    /// </summary>
    public void HideError()
        => Application.Current.Dispatcher.Invoke(() =>
                                                 {
                                                     _errorHandlerService.HideError();
                                                     _navigationService.ShowContent();
                                                 });

    /// <summary>
    /// The progress bar stays visible here, unlike the other startup errors. The only command
    /// offered exits the application.
    /// </summary>
    public void ShowAnotherInstanceRunningError()
    {
        NavigationVisible = true;
        BackgroundVisible = true;
        ProgressBarVisible = true;

        ErrorDetails errorDetails = new((int)ErrorCodes.ApplicationAlreadyRunning,
                                        Resources.Errors_ApplicationAlreadyRunning_Header,
                                        string.Empty,
                                        string.Empty);

        // The command ignores its ErrorDetails argument and only shuts the application down.
        ShowError(errorDetails,
                  new RelayCommand<ErrorDetails>(_ => Shutdown()),
                  Resources.Errors_ApplicationAlreadyRunning_CommandLabel);
    }

    /// <summary>
    /// All error screens in this class go through here. The page content is hidden before the error
    /// is shown, and both steps run synchronously on the UI dispatcher. Null commands and labels
    /// are passed on to the error service unchanged.
    /// </summary>
    public void ShowError(ErrorDetails errorDetails,
                          IRelayCommand<ErrorDetails> command = null,
                          string commandLabel = null,
                          IRelayCommand<ErrorDetails> secondaryCommand = null,
                          string secondaryCommandLabel = null)
        => Application.Current.Dispatcher.Invoke(() =>
                                                 {
                                                     _navigationService.HideContent();

                                                     _errorHandlerService.ShowError(errorDetails,
                                                                                    command,
                                                                                    commandLabel,
                                                                                    secondaryCommand,
                                                                                    secondaryCommandLabel);
                                                 });

    /// <summary>
    /// On this error the user chooses between updating the firmware and leaving the application.
    /// </summary>
    public void ShowIncompatibleFirmwareVersionError()
    {
        ErrorDetails errorDetails = new((int)ErrorCodes.UnsupportedFirmwareVersion,
                                        Resources.Errors_IncompatibleFirmwareVersion_Header,
                                        Resources.Errors_IncompatibleFirmwareVersion_Copy,
                                        Resources.Errors_IncompatibleFirmwareVersion_Action);

        IRelayCommand<ErrorDetails> secondaryCommand = new RelayCommand<ErrorDetails>(_ =>
        {
            // Analytics runs fire and forget so that tracking cannot delay or block the shutdown
            // that follows.
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackFirmwareUpdateAbandoned());
            Shutdown();
        });

        // The primary command opens the firmware update page. The secondary command exits the
        // application.
        ShowError(errorDetails,
                  new RelayCommand<ErrorDetails>(_ => FirmwareUpgradeRequired()),
                  Resources.UpdateFirmware_Action,
                  secondaryCommand,
                  Resources.Errors_ExitCommand_Label);
    }

    /// <summary>
    /// The caller supplies the retry command. The secondary command always exits the application.
    /// </summary>
    public void ShowFirmwareUpgradeFailed(IRelayCommand<ErrorDetails> retryCommand)
    {
        ErrorDetails errorDetails = new((int)ErrorCodes.FirmwareUpdateFailed,
                                        Resources.Errors_FirmwareUpdate_Failed_Header,
                                        Resources.Errors_FirmwareUpdate_Failed_Copy,
                                        string.Empty);

        ShowError(errorDetails,
                  retryCommand,
                  Resources.UpdateFirmware_Action,
                  new RelayCommand<ErrorDetails>(_ => Shutdown()),
                  Resources.Errors_ExitCommand_Label);
    }

    /// <summary>
    /// This overload lets the caller supply the error details and, if needed, the retry label. Null
    /// details throw before anything is shown.
    /// </summary>
    public void ShowFirmwareUpgradeFailed(IRelayCommand<ErrorDetails> retryCommand, ErrorDetails errorDetails, string commandLabel = null)
    {
        ArgumentNullException.ThrowIfNull(errorDetails);

        // A null label falls back to the standard update firmware action.
        string retryCommandLabel = commandLabel ?? Resources.UpdateFirmware_Action;

        ShowError(errorDetails,
                  retryCommand,
                  retryCommandLabel,
                  new RelayCommand<ErrorDetails>(_ => Shutdown()),
                  Resources.Errors_ExitCommand_Label);
    }

    /// <summary>
    /// This reuses the firmware update failed code and header, and only the copy text differs from
    /// ShowFirmwareUpgradeFailed.
    /// </summary>
    public void ShowUsbMassStorageDisabled(IRelayCommand<ErrorDetails> retryCommand)
    {
        ErrorDetails errorDetails = new((int)ErrorCodes.FirmwareUpdateFailed,
                                        Resources.Errors_FirmwareUpdate_Failed_Header,
                                        Resources.Errors_UsbMassStorage_Disabled_Copy,
                                        string.Empty);

        ShowError(errorDetails,
                  retryCommand,
                  Resources.UpdateFirmware_Action,
                  new RelayCommand<ErrorDetails>(_ => Shutdown()),
                  Resources.Errors_ExitCommand_Label);
    }

    /// <summary>
    /// The defaults are filled in on the UI thread. The nested ShowError call is already on the
    /// dispatcher thread, so its own Invoke runs inline.
    /// </summary>
    public void ShowDeviceDisconnectedError(ErrorDetails errorDetails = null, IRelayCommand<ErrorDetails> command = null, string commandLabel = null)
        => Application.Current.Dispatcher.Invoke(() =>
                                                 {
                                                     errorDetails ??= new ErrorDetails((int)ErrorCodes.DeviceDisconnected,
                                                                                       Resources.Errors_DeviceDisconnected_Header,
                                                                                       Resources.Errors_DeviceDisconnected_Copy,
                                                                                       Resources.Errors_DeviceDisconnected_Action);

                                                     // The default command returns the user to the
                                                     // Connect device page through
                                                     // HandleDeviceDisconnectedError.
                                                     command ??= new RelayCommand<ErrorDetails>(HandleDeviceDisconnectedError);

                                                     commandLabel ??= DeviceDisconnectedCommandLabel;

                                                     ShowError(errorDetails, command, commandLabel);
                                                 });

    /// <summary>
    /// Ends the launch stage. When Connect device starts, ViewStarted turns navigation back on.
    /// </summary>
    public void LaunchPageCompleted()
    {
        _log.Information(nameof(LaunchPageCompleted));

        // The background is shown before leaving the launch page, which itself hides it.
        NavigationVisible = false;
        BackgroundVisible = true;

        _navigationService.NavigateTo(typeof(ConnectDeviceViewModel)
                                          .FullName);
    }

    /// <summary>
    /// Returns from wifi configuration to the list of networks.
    /// </summary>
    public void WifiConfigurationCancelled()
    {
        _log.Information("Wifi configuration canceled. Application switching to Wifi selection page");

        _navigationService.NavigateTo(typeof(SelectWifiViewModel)
                                          .FullName);
    }

    /// <summary>
    /// This error offers only the caller's download command, with no secondary command, so the
    /// progress bar is hidden and the flow cannot go on from here.
    /// </summary>
    public void ShowApplicationDeprecatedError(IRelayCommand<ErrorDetails> downloadCommand)
    {
        NavigationVisible = true;
        BackgroundVisible = true;
        ProgressBarVisible = false;

        ErrorDetails errorDetails = new((int)ErrorCodes.ApplicationDeprecated,
                                        Resources.App_OutdatedVersion_Header,
                                        string.Empty,
                                        Resources.App_OutdatedVersion_Action);

        ShowError(errorDetails,
                  downloadCommand,
                  Resources.App_OutdatedVersion_DefaultCommand_Label);
    }

    /// <summary>
    /// The only command offered on this error shuts the application down.
    /// </summary>
    public void ShowInternetConnectionError()
    {
        NavigationVisible = true;
        BackgroundVisible = true;
        ProgressBarVisible = false;

        ErrorDetails errorDetails = new((int)ErrorCodes.UnknownNetworkError,
                                        Resources.App_CannotConnectToInternet_Header,
                                        string.Empty,
                                        string.Empty);

        ShowError(errorDetails,
                  new RelayCommand<ErrorDetails>(_ => Shutdown()),
                  Resources.App_CannotConnectToInternet_DefaultCommand_Label);
    }

    /// <summary>
    /// Both the download and skip commands come from the caller, so this class decides neither
    /// outcome.
    /// </summary>
    public void ShowNewAppVersionAvailable(IRelayCommand<ErrorDetails> downloadCommand, IRelayCommand<ErrorDetails> skipCommand)
    {
        NavigationVisible = true;
        BackgroundVisible = true;
        ProgressBarVisible = false;

        ErrorDetails errorDetails = new((int)ErrorCodes.ApplicationUpdateAvailable,
                                        Resources.App_NewVersionAvailable_Header,
                                        string.Empty,
                                        Resources.App_NewVersionAvailable_Action);

        ShowError(errorDetails,
                  downloadCommand,
                  Resources.App_NewVersionAvailable_DefaultCommand_Label,
                  skipCommand,
                  Resources.App_NewVersionAvailable_SecondaryCommand_Label);
    }

    /// <summary>
    /// The error details argument is ignored. The method shows navigation and background again and
    /// sends the user to reconnect the device.
    /// </summary>
    private void HandleDeviceDisconnectedError(ErrorDetails details)
    {
        _log.Information(nameof(HandleDeviceDisconnectedError));

        NavigationVisible = true;
        BackgroundVisible = true;

        _navigationService.NavigateTo(typeof(ConnectDeviceViewModel)
                                          .FullName);
    }

    /// <summary>
    /// This is the primary command of the incompatible firmware error, and it opens the update
    /// page.
    /// </summary>
    private void FirmwareUpgradeRequired()
    {
        _log.Information("Application switching to Firmware Update page");

        _navigationService.NavigateTo(typeof(FirmwareUpdateViewModel)
                                          .FullName);
    }

    /// <summary>
    /// This is shared by every exit command on the error screens, and it shuts down the current WPF
    /// application.
    /// </summary>
    private void Shutdown()
    {
        _log.Information("User exiting the application.");

        Application.Current.Shutdown();
    }

    /// <summary>
    /// Shared by room creation, the start of time reconfiguration and the clock page's change
    /// button. None of these callers passes any data.
    /// </summary>
    private void GoToTimeZoneViewModel()
    {
        _log.Information("Application switching to time configuration page");

        _navigationService.NavigateTo(typeof(TimeZoneViewModel)
                                          .FullName);
    }
}
