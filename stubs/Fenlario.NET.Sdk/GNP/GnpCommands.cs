// Stand-in for the device SDK core, which is not served: GNP commands built from command id,
// sub-command id and the caller's parser and serializer, and the command-group ids.
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP.Commands;

public class GnpReadCommand<R>(byte command, byte subCommand, Func<GnpPacket, R> deserialize) : IGnpReadCommand<R>
{
    public byte Command { get; } = command;

    public byte SubCommand { get; } = subCommand;

    public Func<GnpPacket, R> Deserialize { get; } = deserialize;
}

public class GnpWriteCommand<W>(byte command, byte subCommand, Func<W, byte[]> serialize) : IGnpWriteCommand<W>
{
    public byte Command { get; } = command;

    public byte SubCommand { get; } = subCommand;

    public Func<W, byte[]> Serialize { get; } = serialize;
}

/// <summary>
/// The serializer builds the parameter of a read request as well as the payload of a write.
/// </summary>
public class GnpReadWriteCommand<R, W>(byte command, byte subCommand, Func<GnpPacket, R> deserialize, Func<W, byte[]> serialize)
    : IGnpReadWriteCommand<R, W>
{
    public byte Command { get; } = command;

    public byte SubCommand { get; } = subCommand;

    public Func<GnpPacket, R> Deserialize { get; } = deserialize;

    public Func<W, byte[]> Serialize { get; } = serialize;
}

public static class GnpCommands
{
    public const byte Config = 13;

    public const byte SystemNe = 19;
}

public static class GnpSubCommands
{
    /// <summary>
    /// Config event that subscribes the host to the device's network status events.
    /// </summary>
    public const byte ModeOpeateAttachEvent = 1;
}
