/*
 * Defines the GNP command descriptors for network settings: Wi-Fi, IPv4 parameters, 802.1X,
 * certificates, NTPsec, proxy and remote-management flags. Each descriptor pairs a command group
 * (Config or SystemNe) and a sub-command byte with delegates. Those delegates turn a caller's
 * argument into a request payload, parse a reply packet's payload into a typed value, or both.
 * Some settings use one sub-command for two descriptors: a read descriptor whose argument is a
 * one-byte selector, and a separate write-only descriptor that carries the full value. Every field
 * is static readonly or const, so the class holds no mutable state.
 */
using System.Linq;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.Networking.Gnp;

internal static class NetworkingCommands
{
    /// <summary>
    /// Certificate and NTPsec settings
    /// </summary>
    public const byte CertificateMakeRequestSubCmd = 102;

    /// <summary>
    /// The NtpSecConfig and I8021xAuthenticationMode sub-commands are each used by two descriptors
    /// below, one for reading and one for writing.
    /// </summary>
    public const byte CertificateUpdateSubCmd = 211;
    public const byte I8021xAuthenticationModeSubCmd = 216;
    public const byte I8021xIdentitySubCmd = 215;

    /// <summary>
    /// Network proxy setting
    /// </summary>
    public const byte NetProxyCfgSubCmd = 238;

    public const byte NetworkDhcpEthernetSubCmd = 176;
    public const byte NetworkDhcpWlanSubCmd = 180;
    public const byte NetworkEnabledEthernetSubCmd = 179;
    public const byte NetworkEnabledWlanSubCmd = 183;
    public const byte NetworkEventSubCmd = 25;
    public const byte NetworkIp4ParametersSubCmd = 94;
    public const byte NetworkRemoteManagementFlagSubCmd = 186;
    public const byte TorsaLiaRemoteManagementFlagSubCmd = 243;
    public const byte NtpSecConfigSubCmd = 225;
    public const byte NtpSecEnableSubCmd = 222;
    public const byte WlanConnectionSubCmd = 27;
    public const byte WlanConnectionInfoSubCmd = 114;
    public const byte WlanModeSubCmd = 209;
    public const byte WlanPskSubCmd = 210;
    public const byte WlanScanningSubCmd = 101;
    public const byte WlanSsidSubCmd = 208;

    /// <summary>
    /// Written as the first two bytes of the CertificateMakeRequest payload.
    /// </summary>
    private const ushort CertificateMakeRequestVersion = 0;

    /// <summary>
    /// Tag byte that WlanPskHash places in front of the 32-byte hash.
    /// </summary>
    private const byte WlanPskPbkdf2 = 0x02;

    /// <summary>
    /// This request goes through the Config group rather than SystemNe.
    /// </summary>
    public static readonly IGnpWriteCommand<byte> CertificateMakeRequest =
        new GnpWriteCommand<byte>(
            GnpCommands.Config,
            CertificateMakeRequestSubCmd,
            certificateId =>
            {
                // Payload layout is the version in bytes 0–1 (little-endian) followed by the
                // certificate id in byte 2. For example, certificate id 7 gives {0x00, 0x00,
                // 0x07}.
                var bytes = new byte[3];
                BitTranslator.WriteLittleEndianTo(CertificateMakeRequestVersion, bytes, 0);
                bytes[2] = certificateId;

                return bytes;
            });

    /// <summary>
    /// The whole payload comes from the action's own Serialize method.
    /// </summary>
    public static readonly IGnpWriteCommand<CertificateAction> CertificateUpdate =
        new GnpWriteCommand<CertificateAction>(
            GnpCommands.SystemNe,
            CertificateUpdateSubCmd,
            action => action.Serialize());

    /// <summary>
    /// The payload is the action's numeric value as one byte.
    /// </summary>
    public static readonly IGnpWriteCommand<NetProxyCfgAction> NetProxyCfg =
        new GnpWriteCommand<NetProxyCfgAction>(
            GnpCommands.SystemNe,
            NetProxyCfgSubCmd,
            (NetProxyCfgAction action) => { return new[] { (byte)action }; });

    /// <summary>
    /// Boolean enable flag, built through a specialised command type that is given only the
    /// sub-command here.
    /// </summary>
    public static readonly IGnpReadWriteCommand<bool, bool> NtpSecEnable =
        new BoolConfigGnpReadWriteCommand(NtpSecEnableSubCmd);

    /// <summary>
    /// Reading sends the byte argument as a one-byte payload and parses the reply into an
    /// NtpServerGnpDto. Writing a configuration goes through WriteNtpSecConfig, which uses the same
    /// sub-command.
    /// </summary>
    public static readonly IGnpReadWriteCommand<NtpServerGnpDto, byte> ReadNtpSecConfig =
        new GnpReadWriteCommand<NtpServerGnpDto, byte>(
            GnpCommands.SystemNe,
            NtpSecConfigSubCmd,
            packet => NtpServerGnpDto.Deserialize(packet.Payload),
            b => new byte[] { b });

    public static readonly IGnpWriteCommand<NtpServerGnpDto> WriteNtpSecConfig =
        new GnpWriteCommand<NtpServerGnpDto>(
            GnpCommands.SystemNe,
            NtpSecConfigSubCmd,
            ntpServerDto => ntpServerDto.Serialize());

    /// <summary>
    /// The payload is whatever the client identity serializes to.
    /// </summary>
    public static readonly IGnpWriteCommand<ClientIdentity> I8021xIdentity =
        new GnpWriteCommand<ClientIdentity>(
            GnpCommands.SystemNe,
            I8021xIdentitySubCmd,
            identity => identity.Serialize());

    /// <summary>
    /// The interface enum is cast to one byte and sent as the request payload; only its low byte
    /// reaches the device. The reply payload is parsed into Status.NetworkInfo.
    /// </summary>
    public static readonly IGnpReadWriteCommand<Status.NetworkInfo, NetworkInterface> Ip4Parameters =
        new GnpReadWriteCommand<Status.NetworkInfo, NetworkInterface>(
            GnpCommands.Config,
            NetworkIp4ParametersSubCmd,
            packet => Status.NetworkInfo.Deserialize(packet.Payload),
            networkInterface => [(byte)networkInterface]);

    /// <summary>
    /// Read-only and takes no argument; the reply payload is parsed into connection info.
    /// </summary>
    public static readonly IGnpReadCommand<WlanConnectionInfoDto> WlanConnectionInfo =
        new GnpReadCommand<WlanConnectionInfoDto>(
            GnpCommands.Config,
            WlanConnectionInfoSubCmd,
            packet => WlanConnectionInfoDto.Deserialize(packet.Payload));

    /// <summary>
    /// The int argument is ignored, and the payload is always the two bytes 5, 0.
    /// </summary>
    public static readonly IGnpWriteCommand<int> AttachEvent =
        new GnpWriteCommand<int>(
            GnpCommands.Config,
            GnpSubCommands.ModeOpeateAttachEvent,
            _ => [5, 0]);

    /// <summary>
    /// Same shape as Ip4Parameters: a one-byte interface selector goes out and an
    /// AuthenticationModeDto comes back. Writing uses WriteI8021xAuthenticationMode.
    /// </summary>
    public static readonly IGnpReadWriteCommand<AuthenticationModeDto, NetworkInterface> ReadI8021xAuthenticationMode =
        new GnpReadWriteCommand<AuthenticationModeDto, NetworkInterface>(
            GnpCommands.SystemNe,
            I8021xAuthenticationModeSubCmd,
            packet => AuthenticationModeDto.Deserialize(packet.Payload),
            networkInterface => [(byte)networkInterface]);

    public static readonly IGnpWriteCommand<AuthenticationModeDto> WriteI8021xAuthenticationMode =
        new GnpWriteCommand<AuthenticationModeDto>(
            GnpCommands.SystemNe,
            I8021xAuthenticationModeSubCmd,
            authModeDto => authModeDto.Serialize());

    /// <summary>
    /// This flag and TorsaLiaRemoteManagementEnabled share the bool parse and serialize helpers.
    /// They differ only in sub-command.
    /// </summary>
    public static readonly IGnpReadWriteCommand<bool, bool> FenlarioXpress2RemoteManagementEnabled =
        new GnpReadWriteCommand<bool, bool>(
            GnpCommands.SystemNe,
            NetworkRemoteManagementFlagSubCmd,
            BoolSerialization.ParseBool,
            BoolSerialization.SerializeBool);

    public static readonly IGnpReadWriteCommand<bool, bool> TorsaLiaRemoteManagementEnabled =
        new GnpReadWriteCommand<bool, bool>(
            GnpCommands.SystemNe,
            TorsaLiaRemoteManagementFlagSubCmd,
            BoolSerialization.ParseBool,
            BoolSerialization.SerializeBool);

    /// <summary>
    /// Unlike most bool flags here, this one is in the Config group.
    /// </summary>
    public static readonly IGnpReadWriteCommand<bool, bool> WlanScanning =
        new GnpReadWriteCommand<bool, bool>(
            GnpCommands.Config,
            WlanScanningSubCmd,
            BoolSerialization.ParseBool,
            BoolSerialization.SerializeBool);

    public static readonly IGnpReadWriteCommand<string, string> WlanSsid = new GnpReadWriteCommand<string, string>(
        GnpCommands.SystemNe,
        WlanSsidSubCmd,
        StringSerialization.ParseLengthPrefixedString,
        ssid =>
        {
            // The SSID length is checked before any length-prefixed payload is built.
            ssid.CheckSsidLength();
            return StringSerialization.SerializeLengthPrefixedString(ssid);
        });

    public static readonly IGnpReadWriteCommand<WiFiConnectionProtocol, WiFiConnectionProtocol>
        WlanMode = new GnpReadWriteCommand<WiFiConnectionProtocol, WiFiConnectionProtocol>(
            GnpCommands.SystemNe,
            WlanModeSubCmd,
            packet => WiFiConnectionProtocol.Deserialize(packet.Payload[0], packet.Payload[1]),
            protocol => protocol.Serialize());

    public static readonly IGnpWriteCommand<byte[]>
        WlanPskHash = new GnpWriteCommand<byte[]>(
            GnpCommands.SystemNe,
            WlanPskSubCmd,
            pskHash =>
            {
                // The hash must be exactly 32 bytes; any other length raises NetworkingException
                // before anything is sent.
                if(pskHash.Length != 32)
                    throw new NetworkingException($"Invalid WLAN PSK hash length: got {pskHash.Length}, expected 32");

                // The result is 33 bytes: the PBKDF2 tag byte 0x02 followed by the 32 hash bytes
                // in their original order.
                return new byte[] { WlanPskPbkdf2 }.Concat(pskHash).ToArray();
            });
}
