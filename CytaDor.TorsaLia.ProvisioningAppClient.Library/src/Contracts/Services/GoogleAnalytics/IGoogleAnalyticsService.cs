namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;

using Library.Services.GoogleAnalytics;

public interface IGoogleAnalyticsService
{
    /// <summary>
    /// Tracks an event in Google Analytics.
    /// </summary>
    /// <param name="googleAnalyticsEvent">contains categories, actions and labels describing the event.</param>
    Task TrackEvent( GoogleAnalyticsEvent googleAnalyticsEvent );
}
