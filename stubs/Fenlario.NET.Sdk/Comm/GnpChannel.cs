// Stand-in for the device SDK core, which is not served: the host end of a device's GNP channel.
// Commands become request frames (command, sub-command, payload) sent to the simulated device one
// at a time; its reply is parsed with the caller's parser, its ACK gives true and its NACK an
// exception.
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.Comm;

public class DeviceConnectorException(string message) : Exception(message);

internal enum GnpFrameKind
{
    Read,
    Write,
    Event,
    Reply,
    Ack,
    Nack
}

internal sealed record GnpFrame(GnpFrameKind Kind, GnpAddress Address, GnpPacket Packet)
{
    public const byte IllegalParameter = 0x02;

    public const byte UnknownCommand = 0x03;

    public const byte FileNotFound = 247;

    public GnpFrame Reply(byte[] payload) => new(GnpFrameKind.Reply, Address, new GnpPacket(Packet.Command, Packet.SubCommand, payload));

    public GnpFrame Ack() => new(GnpFrameKind.Ack, Address, new GnpPacket(Packet.Command, Packet.SubCommand, []));

    public GnpFrame Nack(byte reason) => new(GnpFrameKind.Nack, Address, new GnpPacket(Packet.Command, Packet.SubCommand, [reason]));

    public bool Answers(GnpFrame request)
        => Kind is GnpFrameKind.Reply or GnpFrameKind.Ack or GnpFrameKind.Nack
           && Packet.Command == request.Packet.Command
           && Packet.SubCommand == request.Packet.SubCommand;
}

internal sealed class GnpChannel(SimulatedDevice device) : IGnpChannel, IConnectionGnpChannel
{
    private readonly SemaphoreSlim oneRequestAtATime = new(1, 1);

    public GnpAddress PrimaryAddress => device.Address;

    public IEnumerable<GnpAddress> Addresses => [device.Address];

    public IObservable<GnpPacket> Events => device.Output
        .Where(frame => frame.Kind == GnpFrameKind.Event)
        .Select(frame => frame.Packet)
        .ObserveOn(TaskPoolScheduler.Default);

    public IObservable<R> Read<R>(IGnpReadCommand<R> read, GnpAddress destination, int timeoutMs = 2500)
        => Request(GnpFrameKind.Read, read.Command, read.SubCommand, () => [], destination, timeoutMs).Select(read.Deserialize);

    public IObservable<R> ReadWithParams<R, W>(IGnpReadWriteCommand<R, W> readWrite, W value, GnpAddress destination, int timeoutMs = 2500)
    {
        IGnpReadCommand<R> read = readWrite;
        return Request(GnpFrameKind.Read, read.Command, read.SubCommand, () => readWrite.Serialize(value), destination, timeoutMs)
            .Select(read.Deserialize);
    }

    public IObservable<bool> Write<W>(IGnpWriteCommand<W> write, W value, GnpAddress destination, int timeoutMs = 2500)
        => Request(GnpFrameKind.Write, write.Command, write.SubCommand, () => write.Serialize(value), destination, timeoutMs).Select(_ => true);

    public void SendEvent<E>(IGnpWriteCommand<E> ev, E value, GnpAddress destination)
        => Send(new GnpFrame(GnpFrameKind.Event, destination, new GnpPacket(ev.Command, ev.SubCommand, ev.Serialize(value))));

    private IObservable<GnpPacket> Request(GnpFrameKind kind, byte command, byte subCommand, Func<byte[]> payload, GnpAddress destination, int timeoutMs)
        => Observable.FromAsync(async () =>
        {
            var request = new GnpFrame(kind, destination, new GnpPacket(command, subCommand, payload()));
            await oneRequestAtATime.WaitAsync();
            try
            {
                var answer = new TaskCompletionSource<GnpFrame>(TaskCreationOptions.RunContinuationsAsynchronously);
                using (device.Output.FirstAsync(frame => frame.Answers(request))
                           .Timeout(TimeSpan.FromMilliseconds(timeoutMs))
                           .Subscribe(answer.SetResult, answer.SetException))
                {
                    Send(request);
                    var reply = await answer.Task;
                    if (reply.Kind != GnpFrameKind.Nack)
                    {
                        return reply.Packet;
                    }

                    var reason = reply.Packet.Payload[0];
                    throw reason == GnpFrame.IllegalParameter
                        ? new IllegalParamException(command, subCommand, reason)
                        : new NackException(command, subCommand, reason);
                }
            }
            finally
            {
                oneRequestAtATime.Release();
            }
        });

    private void Send(GnpFrame frame)
    {
        if (!device.IsAttached)
        {
            throw new DeviceDisconnectedException(device.SerialNumber);
        }

        device.Receive(frame);
    }
}
