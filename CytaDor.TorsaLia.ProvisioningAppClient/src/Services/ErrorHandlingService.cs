/*
 * Shows errors by navigating a shell Frame to the generic error page, with an ErrorData bundle
 * passed as extra data. The frame's Navigated handler then hands that bundle to the page's view
 * model and makes the frame visible. Initialize must be given the frame first; otherwise ShowError
 * returns false and shows nothing. When no command or label is supplied, the default command shuts
 * the application down. HideError navigates the frame to nothing and collapses it.
 */
using alroZa.Core.IoC;
using alroZa.Core.Logging;

using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Input;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.GenericError;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

[RegisterAsGlobalSingleton]
public class ErrorHandlingService : IErrorHandlingService, IErrorHandlingAware
{
    private readonly ILog _log;
    private readonly IPageService _pageService;
    private Frame? _frame;

    /// <summary>
    /// A new RelayCommand is created on every read of this property.
    /// </summary>
    public IRelayCommand<ErrorDetails>? DefaultCommand => new RelayCommand<ErrorDetails>(HandleError);

    public string DefaultCommandLabel => Resources.Errors_DefaultErrorHandlingCommand_Label;

    public ErrorHandlingService(ILog log, IPageService pageService)
    {
        _log = log;
        _pageService = pageService;
    }

    public void HandleError(ErrorDetails errorDetails)
    {
        ArgumentNullException.ThrowIfNull(errorDetails);

        // Logs the error code, then shuts the whole application down; this is what DefaultCommand
        // runs.
        _log.Information("Unhandled error {errorCode} handled by default implementation in {service}", errorDetails.ErrorCode, nameof(ErrorHandlingService));

        // Close application
        Application.Current.Shutdown();
    }

    public void HideError()
    {
        if (_frame != null)
        {
            _frame.CleanNavigation();
            _frame.Navigate(null);
            _frame.Visibility = Visibility.Collapsed;
        }
    }

    public void Initialize(Frame shellFrame)
    {
        if (_frame == null)
        {
            _frame = shellFrame;
            _frame.Navigated -= OnGenericErrorContentLoaded; // This line makes sure event isn't subscribed twice on the frame navigated event.
            _frame.Navigated += OnGenericErrorContentLoaded;
        }
    }

    public bool ShowError(ErrorDetails errorDetails, IRelayCommand<ErrorDetails>? command = null, string? commandLabel = null,
        IRelayCommand<ErrorDetails>? secondaryCommand = null, string? secondaryCommandLabel = null)
    {
        ArgumentNullException.ThrowIfNull(errorDetails);

        // Pages are looked up by the full type name of their view model.
        var genericErrorPage = _pageService.GetPage(typeof(GenericErrorViewModel).FullName!);
        var relayCommand = command ?? DefaultCommand;
        var label = commandLabel ?? DefaultCommandLabel;

        var errorData = new ErrorData(errorDetails, relayCommand, label, secondaryCommand, secondaryCommandLabel);

        // True means the frame accepted the navigation; the error reaches the view model later, in
        // OnGenericErrorContentLoaded.
        return _frame?.Navigate(genericErrorPage, errorData) ?? false;
    }

    /// <summary>
    /// Event handler that gets called when the content in the shell is loaded successfully.
    /// </summary>
    /// <param name="sender">The shell content frame</param>
    /// <param name="e">The navigation event arguments</param>
    private void OnGenericErrorContentLoaded(object sender, NavigationEventArgs e)
    {
        // This runs for every navigation of this frame; the Navigate(null) call in HideError
        // leaves no content and is skipped here.
        if (sender is Frame frame && frame.Content != null)
        {
            if (frame.GetDataContext() is IErrorPresentingAware errorPresentingAware)
            {
                // Every navigation with content on this frame must pass an ErrorData, as ShowError
                // does; any other extra data fails this cast.
                var errorData = (ErrorData)e.ExtraData;

                errorPresentingAware.ShowError(errorData.errorDetails, errorData.relayCommand, errorData.commandText, errorData.secondaryRelayCommand, errorData.secondaryCommandText);

                frame.Visibility = Visibility.Visible;
                return;
            }

            _log.Error("Generic error page context should implement {interface}", nameof(IErrorPresentingAware));
            throw new InvalidOperationException($"Generic error page does not implement {nameof(IErrorPresentingAware)} interface. Error cannot be handled gracefully.");
        }
    }
}
