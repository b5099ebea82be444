using System.Buffers.Binary;
using System.Net.Sockets;
using alroZa.Core.Logging;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

/// <summary>
/// Asks the server for its time with one SNTP request (RFC 4330), on port 123 unless the address
/// names another port.
/// </summary>
public class NetworkTimeService : INetworkTimeService
{
    private const int NtpPort = 123;
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(3);
    private static readonly DateTime NtpEpoch = new(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private readonly ILog _log;

    public NetworkTimeService(ILog log)
    {
        _log = log;
    }

    public async Task<DateTime?> GetNetworkTime(string ntpServerUri)
    {
        // A scheme the address is written with is dropped, so that only a written port counts.
        var schemeEnd = ntpServerUri.IndexOf("://", StringComparison.Ordinal);
        if (!Uri.TryCreate("ntp://" + ntpServerUri[(schemeEnd < 0 ? 0 : schemeEnd + 3)..], UriKind.Absolute, out var server))
        {
            _log.Warning("No time from NTP server {NtpServer}: not a valid address", ntpServerUri);
            return null;
        }

        var request = new byte[48];
        // Leap indicator 0, version 3, mode 3 (client).
        request[0] = 0x1B;

        try
        {
            using var timeout = new CancellationTokenSource(Timeout);
            using var udp = new UdpClient();
            await udp.Client.ConnectAsync(server.Host, server.Port > 0 ? server.Port : NtpPort, timeout.Token);
            await udp.SendAsync(request, timeout.Token);
            var reply = (await udp.ReceiveAsync(timeout.Token)).Buffer;
            if (reply.Length < 48)
            {
                return null;
            }

            // Transmit timestamp: seconds since 1900 and a 32-bit fraction, both big-endian.
            var seconds = BinaryPrimitives.ReadUInt32BigEndian(reply.AsSpan(40));
            var fraction = BinaryPrimitives.ReadUInt32BigEndian(reply.AsSpan(44));
            return NtpEpoch.AddSeconds(seconds + fraction / 4294967296.0);
        }
        catch (Exception e) when (e is SocketException or OperationCanceledException)
        {
            _log.Warning(e, "No time from NTP server {NtpServer}", ntpServerUri);
            return null;
        }
    }
}
