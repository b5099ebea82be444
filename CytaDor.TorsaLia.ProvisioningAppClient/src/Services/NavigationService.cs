/*
 * Moves the shell Frame between pages, which are looked up by key through the page service and
 * receive an optional parameter. Initialize must attach the frame before NavigateTo, GoBack or
 * CanGoBack are used, because they dereference it without a null check. NavigateTo passes its
 * clearNavigation flag to OnNavigated through the frame's Tag. OnNavigated hands the navigation
 * parameter to view models that implement INavigationAware. For view models that implement
 * ILastVisitedPageAware, the key and transient data are recorded.
 */
using alroZa.Core.IoC;

using CommunityToolkit.Diagnostics;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Extensions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

[RegisterAsGlobalSingleton]
public class NavigationService : INavigationService
{
    private readonly IPageService _pageService;
    private Frame? _frame;
    private object? _lastParameterUsed;

    public event EventHandler<string?>? Navigated;

    public bool CanGoBack => _frame!.CanGoBack;

    public object? LastVisitedPageTransientData { get; internal set; }

    public string? LastVisitedPage { get; internal set; }

    public NavigationService(IPageService pageService)
    {
        _pageService = pageService;
    }

    public void Initialize(Frame shellFrame)
    {
        if (_frame == null)
        {
            _frame = shellFrame;
            _frame.Navigated += OnNavigated;
        }
    }

    public void UnsubscribeNavigation()
    {
        if (_frame != null)
        {
            // Clearing the field lets a later Initialize attach a new frame, because Initialize
            // ignores calls while a frame is set.
            _frame.Navigated -= OnNavigated;
            _frame = null;
        }
    }

    public string? GetCurrentPageKey()
    {
        // The key is the data context's full type name; a missing frame or data context throws
        // here.
        var pageKey = _frame?.GetDataContext()?.GetType().FullName;
        ArgumentNullException.ThrowIfNull(pageKey);

        return pageKey;
    }

    public void GoBack()
    {
        if (_frame!.CanGoBack)
        {
            // Captured before GoBack so that the view model being left gets OnNavigatedFrom after
            // the frame moves back.
            var currentPage = _frame?.GetDataContext();

            _frame.GoBack();

            if (currentPage is INavigationAware navigationAware)
            {
                navigationAware.OnNavigatedFrom();
            }
        }
    }

    public bool NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false)
    {
        var pageType = _pageService.GetPageType(pageKey);
        // Skips navigation and returns false when the page type is already shown and the parameter
        // is null or equal to the last one. For example, while on page A, NavigateTo(A) returns
        // false, but NavigateTo(A, 5) after a last parameter of 4 navigates again.
        if (_frame!.Content?.GetType() != pageType || ((parameter != null) && (!parameter.Equals(_lastParameterUsed))))
        {
            // OnNavigated unboxes Tag as a bool, so Tag must be set before the frame raises
            // Navigated.
            _frame.Tag = clearNavigation;
            var page = _pageService.GetPage(pageKey);

            var navigationResult = _frame.Navigate(page, parameter);

            if (navigationResult)
            {
                _lastParameterUsed = parameter;

                var currentPage = _frame?.GetDataContext();
                if (currentPage is INavigationAware navigationCurrentPageAware)
                {
                    navigationCurrentPageAware.OnNavigatedFrom();
                }

                // A cleared navigation also forgets the last visited page and returns before the
                // page could be recorded again.
                if (clearNavigation)
                {
                    CleanNavigation();
                    LastVisitedPage = null;
                    LastVisitedPageTransientData = null;
                    return navigationResult;
                }

                if (currentPage is ILastVisitedPageAware lastVisitedPageAware)
                {
                    LastVisitedPage = currentPage!.GetType().FullName;
                    LastVisitedPageTransientData = lastVisitedPageAware.TransientData;
                }
            }

            return navigationResult;
        }

        return false;
    }

    public void CleanNavigation() => _frame?.CleanNavigation();

    public void HideContent()
    {
        if (_frame is not null)
        {
            _frame.Visibility = Visibility.Collapsed;
        }
    }

    public void ShowContent()
    {
        if (_frame is not null)
        {
            _frame.Visibility = Visibility.Visible;
        }
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        if (sender is Frame frame)
        {
            if ((bool)frame.Tag)
            {
                frame.CleanNavigation();
            }

            var dataContext = frame.GetDataContext();
            if (dataContext is INavigationAware navigationAware)
            {
                navigationAware.OnNavigatedTo(e.ExtraData);
            }

            // Subscribers receive the new view model's full type name, the same form used as a
            // page key.
            Navigated?.Invoke(sender, dataContext.GetType().FullName ?? string.Empty);
        }
    }
}
