/*
 * Tests the REST client and its health checks against a local loopback server. Three service
 * definitions share a base URI read from settings and an X-Part header, and differ only in
 * authentication. Each test builds a host through TestHost with environment variables, then sends
 * requests or runs health checks and inspects what the server recorded. Dispose tears down host
 * and server and removes the variables again.
 */
using System.Net;
using System.Text;
using alroZa.Core.Monitoring;
using alroZa.Core.Settings;
using alroZa.RestClient;
using alroZa.RestClient.Authentication;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace ProvisioningApp.Tests.RestClient;

public abstract class LoopbackRestService(ISettings settings) : IRestService
{
    public abstract string Name { get; }
    /// <summary>
    /// Read from settings on every access rather than stored, so it follows the host's current
    /// Tests.RestBase value.
    /// </summary>
    public Uri BaseUri => new(settings.GetSetting("Tests.RestBase"));
    public abstract HttpAuthentication Authentication { get; }
    public Dictionary<string, string> CustomHeaders { get; } = new() { ["X-Part"] = "tests" };
}

public class NoAuthService(ISettings settings) : LoopbackRestService(settings)
{
    public override string Name => "Tests.NoAuth";
    public override HttpAuthentication Authentication => new NoHttpAuthentication();
}

public class BasicService(ISettings settings) : LoopbackRestService(settings)
{
    public override string Name => "Tests.Basic";
    public override HttpAuthentication Authentication => new BasicHttpAuthentication { Username = "user", Password = "secret" };
}

public class BearerService(ISettings settings) : LoopbackRestService(settings)
{
    public override string Name => "Tests.Bearer";
    public override HttpAuthentication Authentication => new BearerTokenHttpAuthentication { AuthorizationBearerToken = "token-1" };
}

public record Item(int Id, string Name);

public class RestClientTests : IDisposable
{
    /// <summary>
    /// Answers by path. items/1 returns the JSON of Item(1, "first"), and testconnection returns an
    /// empty 200. Any other path gets 404 with "no such item", which the failure and health-check
    /// tests rely on.
    /// </summary>
    private readonly LoopbackServer _server = new(request =>
        request.Url!.AbsolutePath.EndsWith("/items/1") ? (200, "{\"Id\":1,\"Name\":\"first\"}")
        : request.Url.AbsolutePath.EndsWith("/testconnection") ? (200, "")
        : (404, "no such item"));

    private readonly IHost _host;

    public RestClientTests()
    {
        // The second variable points the Bearer service's connection test at a path this server
        // answers with 404, which is why that health check is expected to fail.
        _host = TestHost.Build(("Tests_RestBase", _server.Url), ("alroZa_RestClient_TestConnection_Tests_Bearer", "api/v1/missing"));
    }

    [Theory]
    [InlineData("Tests.NoAuth", null)]
    [InlineData("Tests.Basic", "Basic dXNlcjpzZWNyZXQ=")]
    [InlineData("Tests.Bearer", "Bearer token-1")]
    public async Task Requests_carry_the_service_authentication(string service, string? authorization)
    {
        var item = await _host.Get<IRestClient>().SendAsync<Item>(service, "items/1", HttpMethod.Get);

        Assert.Equal(new Item(1, "first"), item);
        // Takes the first request the server recorded, the one just sent; the NoAuth row expects
        // no Authorization header at all, hence null.
        var request = _server.Requests.Take().Request;
        Assert.Equal(authorization, request.Headers["Authorization"]);
        Assert.Equal("tests", request.Headers["X-Part"]);
    }

    [Fact]
    public async Task A_failed_call_carries_status_and_body()
    {
        var error = await Assert.ThrowsAsync<RestClientHttpRequestException>(() =>
            _host.Get<IRestClient>().SendAsync("Tests.NoAuth", "items/2", HttpMethod.Post, new Item(2, "second")));

        Assert.Equal(HttpStatusCode.NotFound, error.ResponseCode);
        Assert.Equal("no such item", error.ResponseStringContent);
        Assert.Equal(HttpMethod.Post, error.RequestMethod);
        Assert.Contains("\"Name\":\"second\"", _server.Requests.Take().Body);
    }

    [Fact]
    public async Task Health_checks_report_configuration_and_connection()
    {
        var feedback = new Feedback();
        // Runs every registered health check into one Feedback, keyed by report name.
        foreach (var check in _host.Get<IEnumerable<IHealthCheck>>())
        {
            await check.PerformChecks(feedback);
        }

        Assert.True(feedback.Reports["Configuration of Tests.Basic connection is OK"]);
        Assert.True(feedback.Reports["Connection to Tests.NoAuth is OK"]);
        Assert.False(feedback.Reports["Connection to Tests.Bearer is OK"]);
    }

    private sealed class Feedback : ICheckFeedback
    {
        public Dictionary<string, bool> Reports { get; } = new();

        /// <summary>
        /// Keeps only the pass flag per check name and ignores the health result; a repeated name
        /// overwrites the earlier report.
        /// </summary>
        public void ReportStatus(string nameOfStatusCheck, bool isStatusAsExpected, HealthResult healthResult = HealthResult.Unhealthy) =>
            Reports[nameOfStatusCheck] = isStatusAsExpected;
    }

    public void Dispose()
    {
        _host.Dispose();
        _server.Dispose();
        // TestHost sets these process-wide, so clearing them keeps the values out of hosts built
        // by other tests.
        Environment.SetEnvironmentVariable("Tests_RestBase", null);
        Environment.SetEnvironmentVariable("alroZa_RestClient_TestConnection_Tests_Bearer", null);
    }
}
