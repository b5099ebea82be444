// Stand-in for the device SDK core, which is not served: GNP command descriptions, the channel
// interfaces, and the channel calls that go to the primary address.
using Fenlario.NET.Sdk.GNP;

namespace Fenlario.NET.Sdk.GNP.Types;

/// <summary>
/// A node behind a channel; frames for another node are ignored by the device.
/// </summary>
public sealed class GnpAddress
{
    internal GnpAddress()
    {
    }
}

public interface IGnpReadCommand<R>
{
    byte Command { get; }

    byte SubCommand { get; }

    Func<GnpPacket, R> Deserialize { get; }
}

public interface IGnpWriteCommand<W>
{
    byte Command { get; }

    byte SubCommand { get; }

    Func<W, byte[]> Serialize { get; }
}

public interface IGnpReadWriteCommand<R, W> : IGnpReadCommand<R>, IGnpWriteCommand<W>
{
}

public interface IGnpChannel
{
    GnpAddress PrimaryAddress { get; }

    IEnumerable<GnpAddress> Addresses { get; }

    /// <summary>
    /// Unsolicited frames the device sends.
    /// </summary>
    IObservable<GnpPacket> Events { get; }
}

/// <summary>
/// Requests are sent when the returned observable is subscribed; it yields one value and completes,
/// or fails with a NackException, an IllegalParamException or a TimeoutException.
/// </summary>
public interface IConnectionGnpChannel
{
    IObservable<GnpPacket> Events { get; }

    IObservable<R> Read<R>(IGnpReadCommand<R> read, GnpAddress destination, int timeoutMs = 2500);

    IObservable<R> ReadWithParams<R, W>(IGnpReadWriteCommand<R, W> readWrite, W value, GnpAddress destination, int timeoutMs = 2500);

    void SendEvent<E>(IGnpWriteCommand<E> ev, E value, GnpAddress destination);

    IObservable<bool> Write<W>(IGnpWriteCommand<W> write, W value, GnpAddress destination, int timeoutMs = 2500);
}

public static class GnpChannelExtensions
{
    public static IObservable<R> Read<R>(this IGnpChannel channel, IGnpReadCommand<R> read, int timeoutMs = 2500)
        => Connection(channel).Read(read, channel.PrimaryAddress, timeoutMs);

    public static IObservable<R> ReadWithParams<R, W>(this IGnpChannel channel, IGnpReadWriteCommand<R, W> readWrite, W value, int timeoutMs = 2500)
        => Connection(channel).ReadWithParams(readWrite, value, channel.PrimaryAddress, timeoutMs);

    public static IObservable<bool> Write<W>(this IGnpChannel channel, IGnpWriteCommand<W> write, W value, int timeoutMs = 2500)
        => channel.Write(write, value, channel.PrimaryAddress, timeoutMs);

    public static IObservable<bool> Write<W>(this IGnpChannel channel, IGnpWriteCommand<W> write, W value, GnpAddress destination, int timeoutMs = 2500)
        => Connection(channel).Write(write, value, destination, timeoutMs);

    public static void SendEvent<E>(this IGnpChannel channel, IGnpWriteCommand<E> ev, E value)
        => Connection(channel).SendEvent(ev, value, channel.PrimaryAddress);

    private static IConnectionGnpChannel Connection(IGnpChannel channel) => (IConnectionGnpChannel)channel;
}
