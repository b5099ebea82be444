/*
 * Sends analytics events to the Google Analytics Measurement Protocol over HTTP. The constructor
 * reads the settings once, and when analytics is disabled it stops before building the endpoint
 * URL. TrackEvent checks the same flag first, so no request is attempted while that URL is unset.
 * Each tracked event gets fixed user parameters, is wrapped with the client instance id into a
 * JSON body, and is posted, and a non-success reply is logged rather than thrown.
 */
using System.Globalization;
using System.Text.Json;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

public class GoogleAnalyticsService : IGoogleAnalyticsService
{
    private readonly HttpClient _httpClient;
    private readonly ILog _log;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly string _instanceId;
    private readonly string _googleAnalyticsUrl;

    public GoogleAnalyticsService(IHttpClientFactory httpClientFactory, ILog log, IProvisioningAppClientSettings settings,
        IClientInstanceIdService clientInstanceIdService)
    {
        // One client is created here and reused for every event this instance posts.
        _httpClient = httpClientFactory.CreateClient();

        _log = log;
        _settings = settings;


        ArgumentNullException.ThrowIfNull(clientInstanceIdService);
        _instanceId = clientInstanceIdService.GetInstanceId();

        if (_settings.GoogleAnalyticsDisabled)
        {
            _log.Information("{settingName} setting equals true. Sending events to Google Analytics is disabled.", nameof(_settings.GoogleAnalyticsDisabled));
            return;
        }

        // These three settings are required only when analytics is enabled, and a missing value
        // fails construction.
        ArgumentNullException.ThrowIfNull(_settings.GoogleAnalyticsMeasurementProtocolEndpoint);
        ArgumentNullException.ThrowIfNull(_settings.GoogleAnalyticsMeasurementId);
        ArgumentNullException.ThrowIfNull(_settings.GoogleAnalyticsSecret);

        // The endpoint setting is used as a format string, with the measurement id as argument 0
        // and the secret as argument 1.
        _googleAnalyticsUrl = string.Format(CultureInfo.InvariantCulture, _settings.GoogleAnalyticsMeasurementProtocolEndpoint,
                _settings.GoogleAnalyticsMeasurementId, _settings.GoogleAnalyticsSecret);
    }

    public async Task TrackEvent(GoogleAnalyticsEvent googleAnalyticsEvent)
    {
        if (_settings.GoogleAnalyticsDisabled)
        {
            return;
        }

        ArgumentNullException.ThrowIfNull(googleAnalyticsEvent);

        // These parameters are added to the caller's event object itself, so every event sent
        // carries an engagement time of 1 and a fixed anonymous user id and status.
        googleAnalyticsEvent.AddEventParameter(EventParameterName.EngagementTime, 1);
        googleAnalyticsEvent.AddEventParameter(EventParameterName.UserId, "undefined");
        googleAnalyticsEvent.AddEventParameter(EventParameterName.UserStatus, "not-logged-in");

        var payload = BuildPayload(googleAnalyticsEvent);

        // Transport exceptions from PostAsync are not caught and reach the caller.
        var response = await _httpClient.PostAsync(_googleAnalyticsUrl, payload);

        if (!response.IsSuccessStatusCode)
        {
            var responseContent = await response.Content.ReadAsStringAsync();
            _log.Error("Failed to send Google Analytics event. Status code: {statusCode}. Response content: {responseContent}",
                response.StatusCode, responseContent);
        }
    }

    /// <summary>
    /// The body holds the client id and an events list containing exactly this one event,
    /// serialized with the default System.Text.Json options.
    /// </summary>
    private HttpContent BuildPayload(GoogleAnalyticsEvent gaEvent)
    {
        var eventDictionary = new Dictionary<string, object>
        {
            { EventParameterName.ClientId, _instanceId },
            { EventParameterName.Events, new List<GoogleAnalyticsEvent> { gaEvent }}
        };

        return new StringContent(JsonSerializer.Serialize(eventDictionary), System.Text.Encoding.UTF8, "application/json");
    }
}
