using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Utilities;
using System;
using System.Linq;

namespace Fenlario.NET.Sdk.Files.Gnp
{
    /// <summary>
    /// Builds the file-transfer commands, all under command id 0x03; the subcommand picks write,
    /// read, directory or delete.
    /// </summary>
    internal static class FileCommand
    {
        private const int commandId = 0x03;

        /// <summary>
        /// Gets the list of files that are present on the device
        /// </summary>
        public static readonly IGnpReadWriteCommand<byte[], byte> GetDir = new GnpReadWriteCommand<byte[], byte>(commandId, FileSubcommand.GetDir, p => p.Payload,
                                                                                                                 attribute => new byte[] { attribute });

        /// <summary>
        /// Informs the Fenlario device that information about the file will be sent in the following GNP FILE WRITE commands.
        /// Also, it tells the device how big the file should be and how the file should
        /// be named
        /// </summary>
        public static readonly IGnpWriteCommand<FileHeader> WriteFileHeader = new GnpWriteCommand<FileHeader>(commandId, FileSubcommand.Write,
                                                                                                              header =>
                                                                                                              {
                                                                                                                  // Throws FilesException before anything is sent if
                                                                                                                  // the name is over 20 ASCII bytes.
                                                                                                                  var name = FileHeaderSerializer.SerializeFilename(header.Filename);

                                                                                                                  // Layout is a length byte, a 4-byte big-endian size,
                                                                                                                  // then the name; a 10-byte name gives 15 bytes.
                                                                                                                  var result = new byte[name.Length + 5]; // 5 bytes overhead
                                                                                                                  // The length byte counts the size field plus the
                                                                                                                  // name, but not itself: 10-byte name gives 14.
                                                                                                                  result[0] = (byte)(name.Length + 4); // all of the rest of the data must be included here
                                                                                                                  BitTranslator.WriteBigEndianTo(header.Size, result, 1);

                                                                                                                  Array.Copy(name, 0, result, 5, name.Length);
                                                                                                                  return result;
                                                                                                              });

        /// <summary>
        /// Segments are framed by FileSegment.From, so the bytes go out unchanged.
        /// </summary>
        public static readonly IGnpWriteCommand<byte[]> WriteFileSegment = new GnpWriteCommand<byte[]>(commandId, FileSubcommand.Write, data => data);

        /// <summary>
        /// Deletes a file from the device.
        /// 
        /// Because the device could decide to run a garbage collection, it might happen that
        /// the device fails to respond to the command within 600ms.
        /// In this case the device will respond with a NACK. When receiving a NACK as a response
        /// to this command, or if the device does not respond at all, the caller of the command
        /// can send the FILE DELETION STATUS command to query the device about the status
        /// of the deletion operation. 
        /// </summary>
        /// <remarks>You need to specify the filename with its original case</remarks>
        public static readonly IGnpWriteCommand<string> DeleteFile = new GnpWriteCommand<string>(commandId, FileSubcommand.Delete,
                                                                                                 filename =>
                                                                                                 {
                                                                                                     // The name is length-prefixed with one byte; the
                                                                                                     // 20-byte limit keeps it within range.
                                                                                                     var bytes = FileHeaderSerializer.SerializeFilename(filename);
                                                                                                     var result = new byte[bytes.Length + 1];
                                                                                                     result[0] = (byte)bytes.Length;
                                                                                                     Array.Copy(bytes, 0, result, 1, bytes.Length);

                                                                                                     return result;
                                                                                                 });

        /// <summary>
        /// Any first payload byte other than zero counts as done, so an unexpected status value
        /// ends the wait loop.
        /// </summary>
        public static readonly IGnpReadCommand<DeletionStatus> GetDeletionStatus = new GnpReadCommand<DeletionStatus>(commandId, FileSubcommand.Delete, 
            reply => (reply.Payload[0] == 0)? DeletionStatus.InProgress : DeletionStatus.Done);

        /// <summary>
        /// The reply carries the file size as a big-endian int starting at payload offset 1.
        /// </summary>
        public static readonly IGnpReadWriteCommand<int, string> ReadFileHeader = new GnpReadWriteCommand<int, string>(commandId, FileSubcommand.Read,
                                                                                                                       reply => reply.Payload.ReadBigEndianInt(1),
                                                                                                                       filename =>
                                                                                                                       {
                                                                                                                           var bytes = FileHeaderSerializer.SerializeFilename(filename);
                                                                                                                           var result = new byte[bytes.Length + 1];

                                                                                                                           result[0] = (byte)bytes.Length;

                                                                                                                           Array.Copy(bytes, 0, result, 1, bytes.Length);
                                                                                                                           return result;
                                                                                                                       });

        /// <summary>
        /// The argument is sent as a single byte, so values above 255 wrap.
        /// </summary>
        public static readonly IGnpReadWriteCommand<byte[], int> ReadNextFileSegment = new GnpReadWriteCommand<byte[], int>(commandId, FileSubcommand.Read,
                                                                                                                            reply =>
                                                                                                                            {
                                                                                                                                // extract data for this segment.
                                                                                                                                // first byte is length, second is sequence number
                                                                                                                                return reply.Payload.Skip(2).ToArray();
                                                                                                                            },
                                                                                                                            attribute => new byte[] { (byte)attribute });
    }
}
