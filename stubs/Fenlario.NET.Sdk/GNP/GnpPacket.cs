// Stand-in for the device SDK core, which is not served: one GNP frame's command, sub-command and
// payload, and the errors a device answer can raise.
namespace Fenlario.NET.Sdk.GNP;

public sealed class GnpPacket(byte command, byte subCommand, byte[] payload)
{
    public byte Command { get; } = command;

    public byte SubCommand { get; } = subCommand;

    public byte[] Payload { get; } = payload;
}

/// <summary>
/// The device refused a request; SubCommand holds the reason byte of its NACK (247 = file not found).
/// </summary>
public class NackException(byte command, byte subCommand, byte reason)
    : Exception($"The device refused command {command}/{subCommand} with reason {reason}")
{
    public byte SubCommand { get; } = reason;
}

public class IllegalParamException(byte command, byte subCommand, byte reason) : NackException(command, subCommand, reason);

public class InvalidPayloadException(string message) : Exception(message);
