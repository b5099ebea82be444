using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using alroZa.Core.Logging;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.CreateMeetingRoom;

public partial class CreateMeetingRoomViewModel : ObservableRecipient, ILastVisitedPageAware, IRecipient<DeviceDetachedMessage>, INavigationAware
{
   public const double ProgressBarValue = 50.0;
   private readonly IAppState _appState;
   private readonly ILog _log;
   private readonly IProvisioningAppService _provisioningAppService;
   private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
   private readonly IUserInterfaceState _uiState;
   [ObservableProperty]
   private ErrorCodes? _errorCode;

   /// <summary>
   /// Changing the name or the state raises a change notification for IsSubmitButtonEnabled, which
   /// is derived from both.
   /// </summary>
   [NotifyPropertyChangedFor(nameof(IsSubmitButtonEnabled))]
   [ObservableProperty]
   private string? _roomName;

   [NotifyPropertyChangedFor(nameof(IsSubmitButtonEnabled))]
   [ObservableProperty]
   private CreateMeetingRoomViewState _state;

   /// <summary>
   /// True only for a non-blank name outside ValidateName and InvalidName. For example, "Room 1" in
   /// EnterName gives true, but the same name gives false while a request is pending, which blocks
   /// a second submit.
   /// </summary>
   public bool IsSubmitButtonEnabled
   {
      get
      {
         if (!string.IsNullOrWhiteSpace(RoomName))
         {
            CreateMeetingRoomViewState state = State;
            if (state != CreateMeetingRoomViewState.ValidateName)
            {
               return state != CreateMeetingRoomViewState.InvalidName;
            }
         }

         return false;
      }
   }

   /// <summary>
   /// This is the value the UI state can later hand back through RestoredViewTransientData when the
   /// view is restored.
   /// </summary>
   public object? TransientData => RoomName;

   public CreateMeetingRoomViewModel(IAppState appState, IUserInterfaceState uiState, IProvisioningAppService provisioningAppService, ILog log, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
   {
      _appState = appState;
      _uiState = uiState;
      _provisioningAppService = provisioningAppService;
      _log = log;
      _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
   }

   public void HandleError(ErrorDetails errorDetails)
   {
      ArgumentNullException.ThrowIfNull(errorDetails, "errorDetails");
      // The catch in ValidateMeetingRoomNameAsync leaves State at ValidateName, so this condition
      // is met after that failure and the retry runs on the thread pool. Any other error code is
      // logged and then thrown.
      if (errorDetails.ErrorCode == (int)ErrorCodes.UnknownError)
      {
         if (State == CreateMeetingRoomViewState.ValidateName && RoomName != null)
         {
            Task.Run(() => ValidateMeetingRoomNameAsync(RoomName));
         }

         return;
      }

      InvalidOperationException ex = new InvalidOperationException($"Unsupported error code received by error handler: {errorDetails.ErrorCode}");
      _log.Error(ex, "Unsupported error code received by error handler: {ErrorCode}", errorDetails.ErrorCode);
      throw ex;
   }

   /// <summary>
   /// This is delivered only while IsActive is true, between OnLoaded and OnUnloaded.
   /// </summary>
   public void Receive(DeviceDetachedMessage message)
   {
      ArgumentNullException.ThrowIfNull(message, "message");
      _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
      _uiState.ShowDeviceDisconnectedError();
   }

   public void OnNavigatedTo(object parameter)
   {
      if (!(parameter is KeyValuePair<string, bool> keyValuePair))
      {
         return;
      }

      // Only a KeyValuePair<string, bool> with the key "restoreRoomName" and the value true
      // restores the saved name; any other parameter is ignored.
      if (keyValuePair.Key == "restoreRoomName" && keyValuePair.Value)
      {
         RoomName = _appState.RoomName;
         _log.Information("View {viewName} was restored to user with room name: {roomName}", "CreateMeetingRoomViewModel", RoomName);
      }
   }

   public void OnNavigatedFrom()
   {
   }

   [RelayCommand]
   private void OnAutoFocusElementLoaded(RoutedEventArgs e)
   {
      if (e.OriginalSource is System.Windows.IInputElement inputElement)
      {
         inputElement.Focusable = true;
         inputElement.Focus();
         System.Windows.Input.Keyboard.Focus(inputElement);
      }
   }

   [RelayCommand]
   private void OnLoaded()
   {
      // Setting IsActive makes ObservableRecipient register this object for DeviceDetachedMessage.
      base.IsActive = true;
      _uiState.ViewStarted(this);
      if (_uiState.ViewRestored(this))
      {
         // A name already saved in app state takes priority over transient data; a non-string
         // value turns into a null RoomName through the cast.
         object? restoredRoomName = _appState.RoomName ?? _uiState.RestoredViewTransientData(this);
         if (restoredRoomName != null)
         {
            RoomName = restoredRoomName as string;
            _log.Information("View {viewName} was restored to user with room name: {roomName}", "CreateMeetingRoomViewModel", RoomName);
         }
      }
      // This runs whether or not the view was restored, resetting any state left from a previous
      // showing.
      State = CreateMeetingRoomViewState.EnterName;
      TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomNameEvent("start"));
   }

   [RelayCommand]
   private void OnUnloaded()
   {
      base.IsActive = false;
      _uiState.ViewFinished(this);
      State = CreateMeetingRoomViewState.Default;
   }

   [RelayCommand]
   private async Task NextClicked()
   {
      // The disabled button normally keeps a blank name from reaching here, but a null name still
      // throws.
      ArgumentNullException.ThrowIfNull(RoomName, "RoomName");
      await ValidateMeetingRoomNameAsync(RoomName);
   }

   [RelayCommand]
   private void OnNameChanged()
   {
      // Editing after a rejection returns to EnterName, which enables the submit button again.
      if (State == CreateMeetingRoomViewState.InvalidName)
      {
         State = CreateMeetingRoomViewState.EnterName;
      }
   }

   private async Task ValidateMeetingRoomNameAsync(string roomName)
   {
      try
      {
         State = CreateMeetingRoomViewState.ValidateName;
         // The limit is on bytes, not characters, so a name is rejected locally before any service
         // call.
         if (!IsRoomNameLengthValid(roomName))
         {
            ErrorCode = ErrorCodes.MeetingRoomNameTooLong;
            State = CreateMeetingRoomViewState.InvalidName;
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomNameEvent("fail"));
            return;
         }

         var response = await _provisioningAppService.ValidateMeetingRoomName(roomName);
         // A null response falls through to the success branch.
         if (response != null && !response.IsValid)
         {
            State = CreateMeetingRoomViewState.InvalidName;
            // The service error is mapped by enum member name; any name with no matching
            // ErrorCodes member falls back to the unknown error.
            ErrorCode = ((!Enum.TryParse<ErrorCodes>(response.Error.ToString(), out var result)) ? ErrorCodes.UnknownError : result);
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomNameEvent("fail"));
         }
         else
         {
            // Stores the roomName argument, the name that was validated, not a value typed while
            // the request was in flight.
            _appState.RoomName = roomName;
            _uiState.RoomCreated();
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomNameEvent("success"));
         }
      }
      catch (Exception ex)
      {
         _log.Error(ex, "Exception thrown when validation meeting room name {0}", RoomName);
         TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRoomNameEvent("fail"));
         // The error is built with the unknown-error code, so HandleError accepts it and offers a
         // retry.
         ErrorDetails error = new ErrorDetails((int)ErrorCodes.UnknownError, Resources.CreateMeetingRoomPage_Header, Resources.Errors_UnknownError_Copy, Resources.Errors_UnknownError_Action);
         _uiState.ShowError(error, new RelayCommand<ErrorDetails>(HandleError), Resources.Errors_DefaultErrorHandlingCommand_Label);
      }
   }

   private bool IsRoomNameLengthValid(string roomName)
   {
      // Counts UTF-8 bytes, so "Café" is 5 bytes although it has 4 characters.
      return System.Text.Encoding.UTF8.GetByteCount(roomName) <= Constants.Panacast50DeviceNameMaxLength;
   }
}
