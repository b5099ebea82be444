// Stand-in for the device, which is not served: how the simulated device answers GNP frames. File
// transfer (command 3), network status, Wi-Fi scan and signing requests (Config, 13) and the
// settings of SystemNe (19), kept as written; network and Wi-Fi events go out on Status (18).
using System.Buffers.Binary;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Serialization;

namespace Fenlario.NET.Sdk.Comm;

public sealed partial class SimulatedDevice
{
    private const byte FileCommand = 0x03;
    private const byte StatusCommand = 18;
    private const byte Ethernet = 1;
    private const byte WiFi = 2;
    private const byte EthernetDhcp = 176;
    private const byte EthernetEnabled = 179;
    private const byte WiFiDhcp = 180;
    private const byte WiFiEnabled = 183;
    private const byte WlanSsid = 208;
    private const byte WlanMode = 209;
    private const byte WlanPsk = 210;
    private const byte Identity = 215;
    private const byte AuthenticationMode = 216;
    private const byte NtpServer = 225;
    private const string ProxyFile = "networkproxy.conf";
    private const int MaxSegmentData = 55;
    private static readonly TimeSpan ScanTime = TimeSpan.FromMilliseconds(250);

    /// <summary>
    /// SystemNe settings the device keeps as written, with the number of leading payload bytes that
    /// pick the slot (interface, 802.1X value type, NTP server index).
    /// </summary>
    private static readonly Dictionary<byte, int> SlotBytes = new()
    {
        [EthernetDhcp] = 0, [EthernetEnabled] = 0, [WiFiDhcp] = 0, [WiFiEnabled] = 0, [186] = 0, [222] = 0, [243] = 0,
        [WlanSsid] = 0, [WlanMode] = 0, [WlanPsk] = 0, [Identity] = 2, [AuthenticationMode] = 1, [NtpServer] = 1,
    };

    private readonly Dictionary<(byte SubCommand, int Slot), byte[]> settings = new();
    private readonly Dictionary<ushort, string> installedCertificates = new();
    private FileUpload? upload;
    private FileRead? reading;
    private string[]? listing;
    private int listed;
    private string? proxy;
    private bool networkEventsAttached;
    private WiFiConnection? wiFiConnection;

    public IReadOnlyDictionary<ushort, string> InstalledCertificates
    {
        get
        {
            lock (gate)
            {
                return new Dictionary<ushort, string>(installedCertificates);
            }
        }
    }

    /// <summary>
    /// The proxy the device uses, as installed from networkproxy.conf.
    /// </summary>
    public string? Proxy
    {
        get
        {
            lock (gate)
            {
                return proxy;
            }
        }
    }

    private void SeedSettings()
    {
        foreach (var (subCommand, on) in new[] { (EthernetDhcp, true), (EthernetEnabled, true), (WiFiDhcp, true), (WiFiEnabled, false), ((byte)186, false), ((byte)222, data.NtpServer != null), ((byte)243, false) })
        {
            settings[(subCommand, 0)] = [on ? (byte)1 : (byte)0];
        }

        settings[(AuthenticationMode, Ethernet)] = [Ethernet, 0];
        settings[(AuthenticationMode, WiFi)] = [WiFi, 0];
        for (byte index = 1; index <= 5; index++)
        {
            settings[(NtpServer, index)] = [index, 0, 0];
        }

        if (data.NtpServer != null)
        {
            settings[(NtpServer, 1)] = [1, 2, .. StringSerialization.SerializeNullTerminatedString(data.NtpServer)];
        }
    }

    private void Handle(GnpFrame frame)
    {
        if (!IsAttached || frame.Address != Address)
        {
            return;
        }

        GnpFrame? answer;
        lock (gate)
        {
            try
            {
                answer = Answer(frame);
            }
            catch (Exception e) when (e is IndexOutOfRangeException or ArgumentException)
            {
                answer = frame.Kind == GnpFrameKind.Event ? null : frame.Nack(GnpFrame.IllegalParameter);
            }
        }

        if (answer != null)
        {
            output.OnNext(answer);
        }
    }

    private GnpFrame? Answer(GnpFrame frame)
    {
        var payload = frame.Packet.Payload;
        return (frame.Kind, frame.Packet.Command, frame.Packet.SubCommand) switch
        {
            (GnpFrameKind.Write, FileCommand, 0) => WriteFile(frame),
            (GnpFrameKind.Read, FileCommand, 1) => ReadFile(frame),
            (GnpFrameKind.Read, FileCommand, 3) => ListFiles(frame),
            (GnpFrameKind.Write, FileCommand, 4) => files.Remove(Encoding.ASCII.GetString(payload, 1, payload[0])) ? frame.Ack() : frame.Nack(GnpFrame.FileNotFound),
            (GnpFrameKind.Read, FileCommand, 4) => frame.Reply([1]),
            (GnpFrameKind.Read, GnpCommands.Config, 94) => frame.Reply(NetworkParameters(payload[0])),
            (GnpFrameKind.Read, GnpCommands.Config, 114) => frame.Reply(WlanConnectionInfo()),
            (GnpFrameKind.Write, GnpCommands.Config, 101) => Scan(frame),
            (GnpFrameKind.Write, GnpCommands.Config, 102) => MakeSigningRequest(frame),
            (GnpFrameKind.Event, GnpCommands.Config, GnpSubCommands.ModeOpeateAttachEvent) => AttachNetworkEvents(),
            (GnpFrameKind.Write, GnpCommands.SystemNe, 211) => UpdateCertificate(frame),
            (GnpFrameKind.Write, GnpCommands.SystemNe, 238) => ConfigureProxy(frame),
            (GnpFrameKind.Read, GnpCommands.SystemNe, var subCommand) when SlotBytes.TryGetValue(subCommand, out var slotBytes)
                => settings.TryGetValue((subCommand, Slot(payload, slotBytes)), out var value) ? frame.Reply(value) : frame.Nack(GnpFrame.IllegalParameter),
            (GnpFrameKind.Write, GnpCommands.SystemNe, var subCommand) when SlotBytes.ContainsKey(subCommand) => WriteSetting(frame),
            (GnpFrameKind.Event, _, _) => null,
            _ => frame.Nack(GnpFrame.UnknownCommand),
        };
    }

    private static int Slot(byte[] payload, int slotBytes) => slotBytes switch
    {
        0 => 0,
        1 => payload[0],
        _ => payload[0] << 8 | payload[1],
    };

    private bool IsOn(byte subCommand) => settings[(subCommand, 0)][0] != 0;

    private GnpFrame WriteSetting(GnpFrame frame)
    {
        var subCommand = frame.Packet.SubCommand;
        var wasOn = subCommand is EthernetEnabled or WiFiEnabled && IsOn(subCommand);
        settings[(subCommand, Slot(frame.Packet.Payload, SlotBytes[subCommand]))] = frame.Packet.Payload;
        if (subCommand == EthernetEnabled && wasOn != IsOn(EthernetEnabled))
        {
            NetworkEvents(Ethernet, wasOn ? [0, 4] : [5, 1, 2]);
        }
        else if (subCommand == WiFiEnabled)
        {
            SwitchWiFi(wasOn);
        }

        return frame.Ack();
    }

    /// <summary>
    /// Network events: 0 disconnected, 1 connected, 2 address obtained, 4 interface disabled,
    /// 5 interface enabled; sent only after the host attached to them.
    /// </summary>
    private void NetworkEvents(byte networkInterface, byte[] events)
    {
        if (networkEventsAttached)
        {
            foreach (var networkEvent in events)
            {
                SendEvent(StatusCommand, 25, [networkInterface, networkEvent]);
            }
        }
    }

    private GnpFrame? AttachNetworkEvents()
    {
        networkEventsAttached = true;
        return null;
    }

    private void SendEvent(byte command, byte subCommand, byte[] payload)
        => Run(() =>
        {
            if (IsAttached)
            {
                output.OnNext(new GnpFrame(GnpFrameKind.Event, Address, new GnpPacket(command, subCommand, payload)));
            }
        });

    private void ResetConnection()
    {
        lock (gate)
        {
            wiFiConnection = null;
            upload = null;
            reading = null;
            listing = null;
            networkEventsAttached = false;
        }
    }

    private byte[] NetworkParameters(byte networkInterface)
    {
        var addresses = networkInterface switch
        {
            Ethernet => data.Ethernet,
            WiFi => data.WiFi,
            _ => throw new ArgumentException($"No network interface {networkInterface}"),
        };
        var result = new byte[31];
        result[0] = networkInterface;
        if (networkInterface == Ethernet ? !IsOn(EthernetEnabled) : wiFiConnection == null)
        {
            return result;
        }

        var dhcp = IsOn(networkInterface == Ethernet ? EthernetDhcp : WiFiDhcp);
        IPAddress.Parse(dhcp ? addresses.Address : addresses.StaticAddress).GetAddressBytes().CopyTo(result, 1);
        IPAddress.Parse(addresses.SubnetMask).GetAddressBytes().CopyTo(result, 5);
        IPAddress.Parse(addresses.Gateway).GetAddressBytes().CopyTo(result, 9);
        IPAddress.Parse(addresses.Dns).GetAddressBytes().CopyTo(result, 13);
        result[21] = 1;
        result[22] = 2;
        PhysicalAddress.Parse(addresses.Mac).GetAddressBytes().CopyTo(result, 23);

        // 802.1X with credentials runs PEAP-MSCHAPv2 (1), with a certificate TLS (2).
        var eapMethod = settings[(AuthenticationMode, networkInterface)][1];
        result[29] = eapMethod == 0 ? (byte)0 : (byte)1;
        result[30] = eapMethod;
        return result;
    }

    private void SwitchWiFi(bool wasOn)
    {
        if (IsOn(WiFiEnabled))
        {
            if (!wasOn)
            {
                NetworkEvents(WiFi, [5]);
            }

            ConnectWiFi();
        }
        else if (wasOn)
        {
            if (wiFiConnection != null)
            {
                wiFiConnection = null;
                SendEvent(StatusCommand, 27, [1]);
                NetworkEvents(WiFi, [0]);
            }

            NetworkEvents(WiFi, [4]);
        }
    }

    /// <summary>
    /// Joins the network named by the written SSID and mode, and tells the outcome: 0 connected,
    /// 2 network not found, 4 802.1X authentication failed, 5 wrong passphrase, 0x80 no 802.1X
    /// method set for an enterprise network.
    /// </summary>
    private void ConnectWiFi()
    {
        wiFiConnection = null;
        if (!settings.TryGetValue((WlanSsid, 0), out var ssidSetting))
        {
            return;
        }

        var ssid = Encoding.UTF8.GetString(ssidSetting, 1, ssidSetting[0]);
        var mode = settings.GetValueOrDefault((WlanMode, 0), [0, 0]);
        var network = networks.FirstOrDefault(network => network.Ssid == ssid && network.Access == mode[0] && (mode[0] == 0 || network.Auth.Contains(mode[1])));
        var outcome = network == null ? 2 : mode[1] switch
        {
            2 or 4 => settings.TryGetValue((WlanPsk, 0), out var psk) && psk.AsSpan(1).SequenceEqual(PskHash(network)) ? 0 : 5,
            1 or 3 => settings[(AuthenticationMode, WiFi)][1] switch
            {
                1 => IdentityValue(1) == network.Username && IdentityValue(2) == network.Password ? 0 : 4,
                2 => installedCertificates.ContainsKey(3) ? 0 : 4,
                _ => 0x80,
            },
            _ => 0,
        };
        SendEvent(StatusCommand, 27, [(byte)outcome]);
        if (outcome == 0)
        {
            wiFiConnection = new WiFiConnection(network!, mode[0], mode[1]);
            NetworkEvents(WiFi, [1, 2]);
        }
    }

    private static byte[] PskHash(SimulatedWiFiNetwork network)
        => Rfc2898DeriveBytes.Pbkdf2(network.Password ?? string.Empty, Encoding.UTF8.GetBytes(network.Ssid), 4096, HashAlgorithmName.SHA1, 32);

    private string? IdentityValue(byte type)
        => settings.TryGetValue((Identity, WiFi << 8 | type), out var value) ? Encoding.ASCII.GetString(value, 2, value.Length - 2) : null;

    private byte[] WlanConnectionInfo()
    {
        var result = new byte[44];
        if (wiFiConnection is not { } connection)
        {
            return result;
        }

        result[0] = 1;
        ScanEntry(connection.Network).AsSpan(0, 41).CopyTo(result.AsSpan(1));
        result[42] = connection.Access;
        result[43] = connection.Auth;
        return result;
    }

    /// <summary>
    /// BSSID, SSID in 32 bytes, MHz little-endian, signal as minus dBm, access, then four
    /// authentication slots (0 = unused).
    /// </summary>
    private static byte[] ScanEntry(SimulatedWiFiNetwork network)
    {
        var entry = new byte[46];
        PhysicalAddress.Parse(network.Bssid).GetAddressBytes().CopyTo(entry, 0);
        var ssid = Encoding.UTF8.GetBytes(network.Ssid);
        ssid.AsSpan(0, Math.Min(ssid.Length, 32)).CopyTo(entry.AsSpan(6));
        BinaryPrimitives.WriteUInt16LittleEndian(entry.AsSpan(38), (ushort)network.FrequencyMhz);
        entry[40] = (byte)-network.SignalDbm;
        entry[41] = (byte)network.Access;
        for (var slot = 0; slot < Math.Min(network.Auth.Length, 4); slot++)
        {
            entry[42 + slot] = (byte)network.Auth[slot];
        }

        return entry;
    }

    /// <summary>
    /// A scan takes a while: its entries follow the acknowledgement, and an entry of zeros ends it.
    /// </summary>
    private GnpFrame Scan(GnpFrame frame)
    {
        if (!IsOn(WiFiEnabled))
        {
            return frame.Nack(GnpFrame.IllegalParameter);
        }

        After(ScanTime, () =>
        {
            SimulatedWiFiNetwork[] inReach;
            lock (gate)
            {
                inReach = [.. networks];
            }

            foreach (var network in inReach)
            {
                SendEvent(GnpCommands.Config, 101, ScanEntry(network));
            }

            SendEvent(GnpCommands.Config, 101, new byte[46]);
        });
        return frame.Ack();
    }

    /// <summary>
    /// Creates a key and writes a PEM signing request for it: device.csr (0) or i8021x_client.csr (1).
    /// </summary>
    private GnpFrame MakeSigningRequest(GnpFrame frame)
    {
        var fileName = frame.Packet.Payload[2] switch
        {
            0 => "device.csr",
            1 => "i8021x_client.csr",
            _ => null,
        };
        if (fileName == null)
        {
            return frame.Nack(GnpFrame.IllegalParameter);
        }

        using var key = ECDsa.Create();
        var request = new CertificateRequest($"CN={SerialNumber}", key, HashAlgorithmName.SHA256);
        files[fileName] = Encoding.ASCII.GetBytes(request.CreateSigningRequestPem());
        return frame.Ack();
    }

    /// <summary>
    /// Payload: version (2 bytes), certificate id (2 bytes, little-endian), action: 0 install the
    /// transferred file, 1 delete the transferred file, 2 delete the installed certificate.
    /// </summary>
    private GnpFrame UpdateCertificate(GnpFrame frame)
    {
        var payload = frame.Packet.Payload;
        var id = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(2));
        var fileName = id switch
        {
            0 => "device.crt",
            1 => "custom_ca_root.crt",
            2 => "i8021x_server_ca.crt",
            3 => "i8021x_client.crt",
            >= 4 and <= 8 => $"ntp_server{id - 3}_ca.crt",
            _ => null,
        };
        var done = (fileName, payload[4]) switch
        {
            (null, _) => false,
            (_, 0) => files.TryGetValue(fileName, out var certificate) && installedCertificates.TryAdd(id, Encoding.UTF8.GetString(certificate)),
            (_, 1) => files.Remove(fileName),
            (_, 2) => installedCertificates.Remove(id),
            _ => false,
        };
        return done ? frame.Ack() : frame.Nack(GnpFrame.IllegalParameter);
    }

    /// <summary>
    /// 1 installs the proxy written in networkproxy.conf, 0 removes the installed one.
    /// </summary>
    private GnpFrame ConfigureProxy(GnpFrame frame)
    {
        if (frame.Packet.Payload[0] == 1 && files.TryGetValue(ProxyFile, out var content))
        {
            proxy = Encoding.UTF8.GetString(content);
            return frame.Ack();
        }

        if (frame.Packet.Payload[0] == 0 && proxy != null)
        {
            proxy = null;
            return frame.Ack();
        }

        return frame.Nack(GnpFrame.IllegalParameter);
    }

    /// <summary>
    /// A header ([length, size big-endian, name]) opens an upload; segments ([0x40 | length,
    /// sequence, data]) must follow in sequence until the size is reached.
    /// </summary>
    private GnpFrame WriteFile(GnpFrame frame)
    {
        var payload = frame.Packet.Payload;
        if ((payload[0] & 0x40) == 0)
        {
            upload = new FileUpload(Encoding.ASCII.GetString(payload, 5, payload[0] - 4), BinaryPrimitives.ReadInt32BigEndian(payload.AsSpan(1)));
        }
        else if (upload == null || payload[1] != upload.Sequence || upload.Data.Count + payload.Length - 2 > upload.Size)
        {
            return frame.Nack(GnpFrame.IllegalParameter);
        }
        else
        {
            upload.Data.AddRange(payload.Skip(2));
            upload.Sequence++;
        }

        if (upload.Data.Count == upload.Size)
        {
            files[upload.Name] = [.. upload.Data];
            upload = null;
        }

        return frame.Ack();
    }

    /// <summary>
    /// [length, name] opens a file and answers its size; [0x40] answers its next segment.
    /// </summary>
    private GnpFrame ReadFile(GnpFrame frame)
    {
        var payload = frame.Packet.Payload;
        if ((payload[0] & 0x40) == 0)
        {
            if (!files.TryGetValue(Encoding.ASCII.GetString(payload, 1, payload[0]), out var content))
            {
                return frame.Nack(GnpFrame.FileNotFound);
            }

            reading = new FileRead(content);
            var header = new byte[5];
            header[0] = 4;
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(1), content.Length);
            return frame.Reply(header);
        }

        if (reading == null || reading.Position == reading.Content.Length)
        {
            return frame.Nack(GnpFrame.IllegalParameter);
        }

        var count = Math.Min(MaxSegmentData, reading.Content.Length - reading.Position);
        byte[] segment = [(byte)(0x40 | (count + 1)), reading.Sequence++, .. reading.Content.AsSpan(reading.Position, count)];
        reading.Position += count;
        return frame.Reply(segment);
    }

    /// <summary>
    /// [0x00] starts a listing and answers the number of files; each [0x40] answers the next entry:
    /// [24 + name length, 4 reserved bytes, MD5, size big-endian, name].
    /// </summary>
    private GnpFrame ListFiles(GnpFrame frame)
    {
        if ((frame.Packet.Payload[0] & 0x40) == 0)
        {
            listing = [.. files.Keys.Order(StringComparer.Ordinal)];
            listed = 0;
            return frame.Reply([0, (byte)listing.Length]);
        }

        if (listing == null || listed == listing.Length)
        {
            return frame.Nack(GnpFrame.IllegalParameter);
        }

        var name = listing[listed++];
        var content = files.GetValueOrDefault(name, []);
        var entry = new byte[25 + name.Length];
        entry[0] = (byte)(24 + name.Length);
        MD5.HashData(content).CopyTo(entry, 5);
        BinaryPrimitives.WriteInt32BigEndian(entry.AsSpan(21), content.Length);
        Encoding.ASCII.GetBytes(name).CopyTo(entry, 25);
        return frame.Reply(entry);
    }

    private sealed class FileUpload(string name, int size)
    {
        public string Name { get; } = name;

        public int Size { get; } = size;

        public List<byte> Data { get; } = [];

        public byte Sequence { get; set; }
    }

    private sealed class FileRead(byte[] content)
    {
        public byte[] Content { get; } = content;

        public int Position { get; set; }

        public byte Sequence { get; set; }
    }

    private sealed record WiFiConnection(SimulatedWiFiNetwork Network, byte Access, byte Auth);
}
