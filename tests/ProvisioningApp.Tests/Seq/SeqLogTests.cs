/*
 * Checks that the Seq log sink is wired in when its URL is configured and left out when it is not.
 */
using alroZa.Core.Logging;
using alroZa.ShellHost;
using Serilog;
using Xunit;

namespace ProvisioningApp.Tests.Seq;

public class SeqLogTests
{
    [Fact]
    public async Task Log_events_reach_Seq_with_the_scope_properties()
    {
        using var seq = new LoopbackServer();
        using (var host = TestHost.Build(("CytaDor_TorsaLia_Seq_Url", seq.Url.TrimEnd('/'))))
        {
            try
            {
                // Logs inside a sub-container for tenant-7, so the event should carry the tenant
                // as well as the Who template property.
                await host.Get<IAlrozaActionExecutor>().ExecuteActionInSubContainerAsync<ILog>(log =>
                {
                    log.Information("Hello {Who}", "seq");
                    return Task.CompletedTask;
                }, CancellationToken.None, tenantId: "tenant-7");
            }
            finally
            {
                // Cleared in finally so a failing action cannot leave the URL set, while the
                // already built host is still expected to send.
                Environment.SetEnvironmentVariable("CytaDor_TorsaLia_Seq_Url", null);
            }

            // Waits up to ten seconds for the first recorded request rather than expecting it at
            // once.
            Assert.True(seq.Requests.TryTake(out var request, TimeSpan.FromSeconds(10)));
            Assert.EndsWith("/api/events/raw", request.Request.Url!.AbsolutePath);
            Assert.Contains("\"Who\":\"seq\"", request.Body);
            Assert.Contains("tenant-7", request.Body);
        }
    }

    [Fact]
    public void Seq_is_left_out_without_url()
    {
        using var host = TestHost.Build();
        var configuration = new LoggerConfiguration();
        var seqProvider = host.Get<IEnumerable<ILogSinkProviderGlobal>>().Single(p => p.GetType().Namespace == "CytaDor.TorsaLia.Logging.Seq");
        // With no URL, the provider must hand back the configuration it was given, without
        // touching the null second argument.
        Assert.Same(configuration, seqProvider.ConfigureSinks(configuration, null!));
    }
}
