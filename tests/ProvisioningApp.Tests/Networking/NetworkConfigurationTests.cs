using System.Net;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Fenlario.NET.Sdk.Networking;
using Fenlario.NET.Sdk.Networking.Configuration;
using Fenlario.NET.Sdk.Networking.Configuration.Ntp;
using Fenlario.NET.Sdk.Networking.Status;
using Xunit;

namespace ProvisioningApp.Tests.Networking;

public class NetworkConfigurationTests : NetworkingTestsBase
{
    [Fact]
    public async Task Enable_and_DHCP_are_read_and_written_per_interface()
    {
        // The untouched interface's state is recorded first, so the test can show that the changes
        // did not reach it.
        var (target, other) = (Config.WiFi, Config.Ethernet);
        var otherEnabled = await other.IsEnabled();

        await target.SetEnabled(true);
        await target.SetDhcpEnabled(false);

        Assert.True(await target.IsEnabled());
        Assert.False(await target.IsDhcpEnabled());
        await target.SetEnabled(false);
        Assert.False(await target.IsEnabled());
        // Ethernet keeps its previous enabled state, and DHCP is still on.
        Assert.Equal((otherEnabled, true), (await other.IsEnabled(), await other.IsDhcpEnabled()));
    }

    [Fact]
    public async Task Ethernet_status_shows_the_DHCP_or_static_address_until_the_interface_is_disabled()
    {
        var info = await Status.Ethernet.GetInfo();
        Assert.Equal((IPAddress.Parse("127.0.0.11"), EapMethod.None), (info.IpAddress, info.EapMethod));

        await Config.Ethernet.SetDhcpEnabled(false);
        Assert.Equal(IPAddress.Parse("127.0.0.21"), (await Status.Ethernet.GetInfo()).IpAddress);

        // Once disabled, Ethernet reports not connected and gives no info at all.
        await Config.Ethernet.SetEnabled(false);
        Assert.False(await Status.Ethernet.IsConnected());
        Assert.Null(await Status.Ethernet.GetInfo());
    }

    [Fact]
    public async Task Network_events_follow_the_changes_of_their_interface_only()
    {
        // The subscription starts before the changes and collects the first five Ethernet events,
        // failing after five seconds.
        var events = Status.Ethernet.Events.Take(5).ToArray().Timeout(TimeSpan.FromSeconds(5)).ToTask();

        // Enabling Wi-Fi must add no Ethernet event, so all five events come from disabling and
        // then enabling Ethernet.
        await Config.WiFi.SetEnabled(true);
        await Config.Ethernet.SetEnabled(false);
        await Config.Ethernet.SetEnabled(true);

        Assert.Equal(
            [NetworkEvent.Disconnected, NetworkEvent.InterfaceDisabled, NetworkEvent.InterfaceEnabled, NetworkEvent.Connected, NetworkEvent.IpAddressObtained],
            await events);
    }

    [Fact]
    public async Task Credentials_turn_on_802_1X_per_interface_and_interfaces_that_differ_are_reported()
    {
        await Config.Ethernet.AuthenticateWithCredentials("camera", "secret");

        Assert.Equal(NetworkAuthenticationMethod.Credentials, await Config.Ethernet.AuthenticationMethod.Read());
        Assert.Equal(EapMethod.PeapMschapv2, (await Status.Ethernet.GetInfo()).EapMethod);
        // Wi-Fi still uses another method, so reading one method for all interfaces throws.
        await Assert.ThrowsAsync<ManyNetworkAuthenticationMethodsException>(() => Config.AuthenticationMethod.Read());

        // Once both interfaces use credentials, the shared read succeeds.
        await Config.AuthenticateWithCredentials("camera", "secret");
        Assert.Equal(NetworkAuthenticationMethod.Credentials, await Config.AuthenticationMethod.Read());
    }

    [Fact]
    public async Task NTP_servers_are_read_updated_and_cleared()
    {
        var servers = Config.Ntp.Servers;
        Assert.Equal("127.0.0.1", (await servers[0].Name.Read())!.HostName);
        Assert.Null(await servers[1].Name.Read());

        await servers[1].Name.Update(new NtpServerName(NtpServerType.NtpPool, "127.0.0.2"));
        // Turning NTP off leaves the server names as they are, as the read below shows.
        await Config.Ntp.SetEnabled(false);

        var name = await servers[1].Name.Read();
        Assert.Equal((NtpServerType.NtpPool, "127.0.0.2"), (name!.ServerType, name.HostName));
        Assert.False(await Config.Ntp.IsEnabled());
        // Clear empties every server slot.
        await Config.Ntp.Clear();
        foreach (var server in servers)
        {
            Assert.Null(await server.Name.Read());
        }
    }
}
