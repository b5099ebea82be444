/*
 * Drives the screen where the user enters or pastes a provisioning code, checks it locally and
 * then with the provisioning service, and on success hands the organization to the app state.
 * Input arrives three ways: per-box text changes, a whole-code text change, and a pasted-code
 * message. Each sets Code, runs data-annotation validation into IsCodeValid, and, when valid,
 * moves State to CodeValidation before calling the service. The service result either records the
 * organization or sets InvalidCode with an ErrorCode; exceptions show a retry dialog whose command
 * calls HandleError. Messages are received only while the view is loaded, because OnLoaded and
 * OnUnloaded toggle IsActive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Errors;
using Organization = CytaDor.TorsaLia.ProvisioningAppShared.Library.Client.Organization;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectToOrganization
{
    [ObservableRecipient]
    public partial class ConnectToOrganizationViewModel : ObservableValidator, IRecipient<DeviceDetachedMessage>,
        IRecipient<ProvisioningCodePastedMessage>, IRecipient<OrganizationSelectedMessage>, IErrorHandlingAware, ILastVisitedPageAware
    {
        private readonly IAppState _appState;
        private readonly ILog _log;
        private readonly IProvisioningAppService _provisioningAppService;
        private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
        private readonly IUserInterfaceState _uiState;

        /// <summary>
        /// Public and not read anywhere in this class.
        /// </summary>
        public const double ProgressBarValue = 25;
        private const string InvalidProvisioningCodeErrorMessage = "Invalid Provisioning Code";
        /// <summary>
        /// StringLength fills {0} with the property name and {1} with the maximum length; minimum
        /// and maximum are equal here, so {1} is the exact required length.
        /// </summary>
        private const string MinLengthErrorMessage = "{0} must have {1} characters in length";

        /// <summary>
        /// One property per input box, filled by index through the string indexer, so these names
        /// must stay Code0, Code1 and so on.
        /// </summary>
        [ObservableProperty] private string? _code0;
        [ObservableProperty] private string? _code1;
        [ObservableProperty] private string? _code2;
        [ObservableProperty] private string? _code3;
        [ObservableProperty] private string? _code4;
        [ObservableProperty] private string? _code5;
        [ObservableProperty] private string? _code6;
        [ObservableProperty] private string? _code7;
        [ObservableProperty] private string? _code8;
        [ObservableProperty] private string? _code9;
        [ObservableProperty] private string? _code10;
        [ObservableProperty] private string? _code11;

        /// <summary>
        /// Code alone carries validation attributes, and IsCodeValid is computed only from its
        /// errors.
        /// </summary>
        [ObservableProperty]
        [StringLength(Constants.ProvisioningCodeLength, MinimumLength = Constants.ProvisioningCodeLength, ErrorMessage = MinLengthErrorMessage)]
        [RegularExpression(Constants.ProvisioningCodeAllowedCharactersRegex,
            ErrorMessage = InvalidProvisioningCodeErrorMessage)]
        private string? _code;

        [ObservableProperty] private bool _isCodeValid;
        [ObservableProperty] private ErrorCodes? _errorCode;
        [ObservableProperty] private string? _organizationName;
        /// <summary>
        /// True only while ValidateProvisioningCodeAsync awaits the service; its finally block
        /// resets it.
        /// </summary>
        [ObservableProperty] private bool? _sendingRequest = false;
        [ObservableProperty] private ConnectToOrganizationViewState _state;

        /// <summary>
        /// Reads or writes a public property by name through reflection. An unknown name reads as
        /// null and a write to it is ignored, so a code longer than the box count drops its extra
        /// characters without error.
        /// </summary>
        public object? this[string propertyName]
        {
            get => GetType().GetProperty(propertyName)?.GetValue(this);
            set => GetType().GetProperty(propertyName)?.SetValue(this, value);
        }

        public object? TransientData => null;

        public ConnectToOrganizationViewModel(IAppState appState, ILog log,
            IProvisioningAppService provisioningAppService, IUserInterfaceState uiState,
            IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
        {
            // The messenger must be set before OnLoaded sets IsActive, because activation
            // registers this object for its IRecipient message types.
            Messenger = WeakReferenceMessenger.Default;
            _appState = appState;
            _log = log;
            _provisioningAppService = provisioningAppService;
            _uiState = uiState;
            _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        }

        public void Receive(DeviceDetachedMessage message)
        {
            ArgumentNullException.ThrowIfNull(message);
            _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
            _uiState.ShowDeviceDisconnectedError();
        }

        /// <summary>
        /// State is set before the null check, so a null message still switches the view to
        /// OrganizationDetected before throwing.
        /// </summary>
        public void Receive(OrganizationSelectedMessage message)
        {
            State = ConnectToOrganizationViewState.OrganizationDetected;

            ArgumentNullException.ThrowIfNull(message);
            OrganizationName = message.Value.Name;
        }

        public void Receive(ProvisioningCodePastedMessage message)
        {
            // The paste is handled on a thread-pool task and not awaited, so exceptions outside
            // ValidateProvisioningCodeAsync's own catch go unobserved.
            _ = Task.Run(() => HandleCodePastedAsync(message));
        }

        private async Task HandleCodePastedAsync(ProvisioningCodePastedMessage message)
        {
            Code = message.Value;
            // The boxes are filled before validation, so even an invalid paste shows its
            // characters; a null pasted value throws here.
            AssignCodePartsToInternalDictionary();
            ValidateAndGetErrors();

            if (!IsCodeValid)
            {
                return;
            }

            State = ConnectToOrganizationViewState.CodeValidation;
            await ValidateProvisioningCodeAsync(Code);
        }

        public void HandleError(ErrorDetails errorDetails)
        {
            ArgumentNullException.ThrowIfNull(errorDetails);

            // Only the network-error case is handled; it is the code the retry dialog in
            // ValidateProvisioningCodeAsync passes in.
            switch (errorDetails.ErrorCode)
            {
                case (int)ErrorCodes.UnknownNetworkError:
                    // The retry runs only if the screen is still waiting on validation; after a
                    // clear or an invalid-code result State has moved on and the retry is skipped.
                    if (State == ConnectToOrganizationViewState.CodeValidation && Code != null)
                    {
                        _ = Task.Run(() => ValidateProvisioningCodeAsync(Code));
                    }

                    break;
                default:
                    InvalidOperationException exception = new($"Unsupported error code received by error handler: {errorDetails.ErrorCode}");
                    _log.Error(exception, "Unsupported error code received by error handler: {ErrorCode}", errorDetails.ErrorCode);
                    // Other codes are logged and rethrown, so callers must route only
                    // UnknownNetworkError here.
                    throw exception;
            }
        }

        private void ValidateAndGetErrors()
        {
            // ValidateAllProperties refreshes the error list for every annotated property before
            // Code's errors are read.
            ValidateAllProperties();
            IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> errorsForView = GetErrors(nameof(Code));

            IsCodeValid = !errorsForView.Any();
        }

        private void AssignCodePartsToInternalDictionary()
        {
            ArgumentNullException.ThrowIfNull(Code, nameof(Code));

            int propertyIndex = 0;
            // Character n goes to box Coden; for example "AB3" sets Code0 to "A", Code1 to "B" and
            // Code2 to "3", leaving later boxes untouched.
            foreach (char value in Code)
            {
                this[$"Code{propertyIndex++}"] = value.ToString();
            }
        }

        private async Task ValidateProvisioningCodeAsync(string provisioningCode)
        {
            try
            {
                _log.Information("Validating provisioning code");
                SendingRequest = true;
                var createTokenResponse = await _provisioningAppService.GetToken(provisioningCode);
                // A response flagged as invalid sets InvalidCode and one analytics event per known
                // error code; other codes only set ErrorCode.
                if (createTokenResponse is { IsCodeValid: false })
                {
                    State = ConnectToOrganizationViewState.InvalidCode;
                    // The service's error code is matched to ErrorCodes through its string form. A
                    // value that does not parse becomes UnknownError.
                    ErrorCode = Enum.TryParse(createTokenResponse.ErrorCode.ToString(), out ErrorCodes parsedErrorCode)
                        ? parsedErrorCode
                        : ErrorCodes.UnknownError;
                    if (ErrorCode == ErrorCodes.ProvisioningCodeExpired)
                    {
                        TaskHelper.RunAndForget(_provisioningGoogleAnalyticsFacade.TrackProvisioningCodeExpiredEvent);
                    }
                    else if (ErrorCode == ErrorCodes.ProvisioningCodeInvalid)
                    {
                        TaskHelper.RunAndForget(_provisioningGoogleAnalyticsFacade.TrackProvisioningCodeInvalidEvent);
                    }
                    else if (ErrorCode == ErrorCodes.OrganizationReachedDeviceLimit)
                    {
                        // A missing tenant id here throws into the catch below, so the
                        // network-error dialog appears even though State is already InvalidCode.
                        ArgumentNullException.ThrowIfNull(createTokenResponse.TenantId, nameof(createTokenResponse.TenantId));
                        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackDeviceLimitReachedForOrganization(createTokenResponse.TenantId));
                    }
                }
                else
                {
                    // These three values are required to build the organization; any null throws
                    // and is reported through the network-error path.
                    ArgumentNullException.ThrowIfNull(createTokenResponse.TenantId, nameof(createTokenResponse.TenantId));
                    ArgumentNullException.ThrowIfNull(createTokenResponse.OrganizationName, nameof(createTokenResponse.OrganizationName));
                    ArgumentNullException.ThrowIfNull(createTokenResponse.JwtToken, nameof(createTokenResponse.JwtToken));
                    var organization =
                        new Organization(createTokenResponse.TenantId, createTokenResponse.OrganizationName, createTokenResponse.JwtToken, provisioningCode, createTokenResponse.RoomName);
                    _appState.CodeValidatedForOrganization(organization);
                }
            }
            catch (Exception e)
            {
                _log.Error(e, "Exception thrown when validation provisioning code");
                const int errorCode = (int)ErrorCodes.UnknownNetworkError;
                var errorDetails = new ErrorDetails(errorCode, Resources.ConnectToOrganization_UnknownNetworkError_Header,
                    Resources.ConnectToOrganization_UnknownNetworkError_Copy, Resources.ConnectToOrganization_UnknownNetworkError_Action);
                // The dialog's action invokes HandleError with these details, which retries
                // validation if State is still CodeValidation.
                var command = new RelayCommand<ErrorDetails>(HandleError);
                _uiState.ShowError(errorDetails, command, Resources.Errors_DefaultErrorHandlingCommand_Label);
                TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackConnectionErrorEvent(errorCode));
            }
            finally
            {
                SendingRequest = false;
            }
        }

        [RelayCommand]
        private void OnLoaded()
        {
            IsActive = true;
            _uiState.ViewStarted(this);
            // A restored view rebuilds the boxes from the already selected organization and trusts
            // its code, skipping validation and the start analytics event.
            if (_uiState.ViewRestored(this) && _appState.SelectedOrganization != null)
            {
                _log.Information("View {viewName} was restored to user with organization selected: {organizationName}", nameof(ConnectToOrganizationViewModel), _appState.SelectedOrganization.Name);
                OrganizationName = _appState.SelectedOrganization.Name;
                Code = _appState.SelectedOrganization.ProvisioningCode;
                AssignCodePartsToInternalDictionary();
                IsCodeValid = true;
                State = ConnectToOrganizationViewState.OrganizationDetected;
                return;
            }

            State = ConnectToOrganizationViewState.EnterCode;
            TaskHelper.RunAndForget(_provisioningGoogleAnalyticsFacade.TrackConnectToOrganizationStartEvent);
            // Reached only on a fresh visit, which resets the enrollment flag and restarts the
            // code entry flow.
            _uiState.EnrollmentStarted = false;
        }

        [RelayCommand]
        private void OnUnloaded()
        {
            // Deactivation unregisters the message handlers, so pastes and device events are
            // ignored while the view is gone.
            IsActive = false;
            _uiState.NavigationVisible = false;
            // Default is outside CanExecuteCodeTextChanged's states, so whole-code changes are
            // refused until the next load.
            State = ConnectToOrganizationViewState.Default;
        }

        [RelayCommand]
        private void OnConnectClicked()
        {
            _appState.OrganizationConnected();
            _uiState.OrganizationConnected(_appState.IsRoomCodeUsed);
            TaskHelper
                .RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackConnectToOrganizationSuccessEvent(_appState.SelectedOrganization.TenantId));
        }

        [RelayCommand]
        private void OnAutoFocusElementLoaded(RoutedEventArgs e)
        {
            // Focusable is forced on before focusing, so an element loaded as not focusable can
            // still take keyboard focus.
            if (e.OriginalSource is IInputElement fe)
            {
                fe.Focusable = true;
                fe.Focus();
                Keyboard.Focus(fe);
            }
        }

        [RelayCommand]
        private void CodePartTextChanged(TextChangedEventArgs args)
        {
            // Only the validity state is updated here; the service call happens through
            // CodeTextChanged or the paste handler.
            ValidateAllProperties();
            IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> errorsForView = GetErrors(nameof(Code));
            IsCodeValid = !errorsForView.Any();
            if (!IsCodeValid)
            {
                // A regex failure (a character outside A-Z and 0-9, including lowercase) shows the
                // invalid-code error. A length-only failure means the user is still typing, so the
                // screen returns to EnterCode with no error.
                if (errorsForView.Any(e => e.ErrorMessage == InvalidProvisioningCodeErrorMessage))
                {
                    State = ConnectToOrganizationViewState.InvalidCode;
                    ErrorCode = ErrorCodes.ProvisioningCodeInvalid;
                }
                else
                {
                    State = ConnectToOrganizationViewState.EnterCode;
                    ErrorCode = null;
                }
            }

            // A non-empty box moves focus right, so typing one character advances to the next box;
            // a box emptied by deleting keeps focus.
            if (args?.Source is TextBox textBox && !string.IsNullOrEmpty(textBox.Text))
            {
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            }
        }

        [RelayCommand]
        private void ClearTextBoxes()
        {
            // Clears boxes by index up to the code length constant, which must match the number of
            // CodeN properties for every box to be reset.
            for (int i = 0; i < Constants.ProvisioningCodeLength; i++)
            {
                this[$"Code{i}"] = null;
            }

            Code = null;
            // The selected organization is dropped too, so a later load will not restore the
            // cleared code.
            _appState.ClearOrganization();
            State = ConnectToOrganizationViewState.EnterCode;
        }

        [RelayCommand]
        private void FocusElement(object element)
        {
            if (element is TextBox textBox)
            {
                textBox.Focus();
            }
        }

        /// <summary>
        /// Allowed only in EnterCode or InvalidCode, which blocks a second request while one is
        /// pending in CodeValidation or after an organization is detected.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteCodeTextChanged))]
        private async Task CodeTextChanged(TextChangedEventArgs args)
        {
            TextBox? textBox = args.Source as TextBox;
            Code = textBox?.Text;

            // A source that is not a TextBox yields a null Code and the change is ignored.
            if (Code is null)
            {
                return;
            }

            ValidateAndGetErrors();
            if (!IsCodeValid)
            {
                return;
            }

            // Focus leaves the code row before the request starts, so further typing does not go
            // into the boxes.
            textBox?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));

            State = ConnectToOrganizationViewState.CodeValidation;
            await ValidateProvisioningCodeAsync(Code);
        }

        [RelayCommand]
        private void CodePartPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Marking Space as handled in the preview stage stops it from reaching the box, so
                // spaces never enter the code.
                e.Handled = true;
            }
        }

        private bool CanExecuteCodeTextChanged()
        {
            return State is ConnectToOrganizationViewState.EnterCode or ConnectToOrganizationViewState.InvalidCode;
        }
    }
}
