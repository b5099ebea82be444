/*
 * Describes a boolean read/write command under the SystemNe command byte: the caller picks the
 * sub-command, and BoolSerialization supplies the packet parser and the byte serializer.
 */
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.Networking.Gnp
{
    class BoolConfigGnpReadWriteCommand : IGnpReadWriteCommand<bool, bool>
    {
        public byte SubCommand { get; }

        public byte Command { get; } = GnpCommands.SystemNe;

        public System.Func<GNP.GnpPacket, bool> Deserialize { get; } = BoolSerialization.ParseBool;

        public System.Func<bool, byte[]> Serialize { get; } = BoolSerialization.SerializeBool;

        public BoolConfigGnpReadWriteCommand(byte subCmd)
        {
            SubCommand = subCmd;
        }
    }
}
