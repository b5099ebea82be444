using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;
using Microsoft.Extensions.DependencyInjection;
using ProvisioningApp.Tests.Library;
using Xunit;

namespace ProvisioningApp.Tests.Device;

public class NetworkTimeTests(BackendFixture backend) : IClassFixture<BackendFixture>
{
    private static readonly DateTime ServerTime = new(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);

    /// <summary>
    /// An address with a port is asked there, one without on 123, whatever scheme it is written with.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.1:{0}", true)]
    [InlineData("127.0.0.1:{0}", false)]
    [InlineData("http://127.0.0.77", true)]
    [InlineData("ntp.example.org:99999", false)]
    public async Task The_time_comes_from_an_sntp_server_that_answers_and_none_from_a_port_that_does_not_or_an_invalid_address(string address, bool answers)
    {
        using var host = backend.BuildHost();
        using var server = new UdpClient(address.Contains("{0}") ? new IPEndPoint(IPAddress.Loopback, 0) : new IPEndPoint(IPAddress.Parse("127.0.0.77"), 123));
        var port = ((IPEndPoint)server.Client.LocalEndPoint!).Port;
        var answering = answers ? Answer(server) : Task.CompletedTask;
        if (!answers)
        {
            server.Dispose();
        }

        var time = await host.Services.GetRequiredService<INetworkTimeService>().GetNetworkTime(string.Format(address, port));

        Assert.Equal(answers ? ServerTime : null, time);
        await answering;
    }

    /// <summary>
    /// Answers one client request (mode 3) as a server (mode 4) with its transmit timestamp.
    /// </summary>
    private static async Task Answer(UdpClient server)
    {
        var request = await server.ReceiveAsync();
        var reply = new byte[48];
        reply[0] = (byte)((request.Buffer[0] & 0x38) | 4);
        BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(40), (uint)(ServerTime - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
        await server.SendAsync(reply, request.RemoteEndPoint);
    }
}
