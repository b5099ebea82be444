using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;
using Microsoft.Extensions.DependencyInjection;
using ProvisioningApp.Tests._008_Library;
using Xunit;

namespace ProvisioningApp.Tests._008_Device;

public class NetworkTimeTests(BackendFixture backend) : IClassFixture<BackendFixture>
{
    private static readonly DateTime ServerTime = new(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task The_time_comes_from_an_sntp_server_that_answers_and_none_from_a_port_that_does_not(bool answers)
    {
        using var host = backend.BuildHost();
        using var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var port = ((IPEndPoint)server.Client.LocalEndPoint!).Port;
        var answering = answers ? Answer(server) : Task.CompletedTask;
        if (!answers)
        {
            server.Dispose();
        }

        var time = await host.Services.GetRequiredService<INetworkTimeService>().GetNetworkTime($"127.0.0.1:{port}");
        await answering;

        Assert.Equal(answers ? ServerTime : null, time);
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
