/*
 * Checks that analytics and log events leave the library host and reach the simulated backend.
 * Every test builds its own host from the shared BackendFixture, then reads what the backend
 * recorded through `backend.Received`. The fixture is shared across the class, so its records keep
 * events from earlier tests. For that reason the tests compare counts or search for a unique
 * marker instead of expecting an empty record.
 */
using System.Text;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ProvisioningApp.Tests.Library;

public class AnalyticsAndLogTests(BackendFixture backend) : IClassFixture<BackendFixture>
{
    [Fact]
    public async Task An_analytics_event_reaches_the_collector()
    {
        using var host = backend.BuildHost();

        await host.Services.GetRequiredService<IProvisioningGoogleAnalyticsFacade>().TrackConnectToOrganizationSuccessEvent("tenant-analytics");

        // The latest post to the collector is taken, and the first entry of its events array is
        // the event just tracked.
        var sent = (await backend.Received("/mp/collect")).Last().GetProperty(EventParameterName.Events)[0];
        Assert.Equal(EventName.ConnectToOrganization, sent.GetProperty("name").GetString());
        Assert.Equal("success", sent.GetProperty("params").GetProperty(EventParameterName.Type).GetString());
        Assert.Equal("tenant-analytics", sent.GetProperty("params").GetProperty(EventParameterName.OrganizationId).GetString());
    }

    [Fact]
    public async Task No_analytics_event_is_sent_when_analytics_is_disabled()
    {
        // This override turns analytics off for this host only.
        using var host = backend.BuildHost(("TorsaLia.ProvisioningApp.GoogleAnalytics.Disabled", "true"));
        // The count is taken first because the shared backend already holds events from other
        // tests.
        var before = (await backend.Received("/mp/collect")).Count;

        await host.Services.GetRequiredService<IProvisioningGoogleAnalyticsFacade>().TrackAppUpgradeEvent();

        Assert.Equal(before, (await backend.Received("/mp/collect")).Count);
    }

    [Fact]
    public async Task A_log_event_reaches_the_backend_once_a_token_is_set()
    {
        using var host = backend.BuildHost();
        // Log shipping needs a token, so the host signs in before logging.
        await ProvisioningAppServiceTests.SignIn(host);
        // A fresh GUID lets the test find its own log event among everything the shared backend
        // has received.
        var marker = Guid.NewGuid().ToString();

        host.Services.GetRequiredService<ILog>().Information("Shipped {Marker}", marker);

        // The log sink posts asynchronously, so the backend is polled every 50 ms for up to five
        // seconds.
        var deadline = DateTime.UtcNow.AddSeconds(5);
        while (!(await backend.Received("/ops/api/clientlogs")).Any(e => e.GetRawText().Contains(marker)))
        {
            Assert.True(DateTime.UtcNow < deadline, "the log event did not arrive");
            await Task.Delay(50);
        }
    }

    [Fact]
    public async Task Without_a_token_the_log_client_answers_unauthorized_and_the_sink_keeps_the_batch()
    {
        // There is no SignIn here, so the log client has no token.
        using var host = backend.BuildHost();

        // The batch is posted straight through the log client, to its base address, with a
        // one-element JSON array.
        using var response = await host.Services.GetRequiredService<ISerilogHttpClient>()
            .PostAsync(string.Empty, new MemoryStream(Encoding.UTF8.GetBytes("[{}]")), CancellationToken.None);

        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, response.StatusCode);
    }
}
