using Fenlario.NET.Sdk.Core.Exceptions;
using Fenlario.NET.Sdk.Core.Interfaces;
using Fenlario.NET.Sdk.Files.Gnp;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Utilities;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Files

{
    /// <summary>
    /// Wraps an IGnpDevice; each method sends GNP file commands and maps errors to FilesException.
    /// </summary>
    internal class FileExplorer : IFileExplorer
    {
        private readonly IGnpDevice device;

        public FileExplorer(IGnpDevice device)
        {
            this.device = device;
        }

        public IObservable<FileInfo> GetFileListing()
        {
            // An empty filter lists every file.
            return GetFilesByFilter("");
        }

        public async Task<FileInfo> GetFileInfo(string filename)
        {
            // SingleAsync throws when no listed file matches the name exactly, or when more than
            // one does.
            return await GetFilesByFilter(filename).SingleAsync(file => file.Name == filename);
        }

        public async Task<bool> Exists(string filename)
        {
            var result = await device.Send(FileCommand.ReadFileHeader, filename);

            if(result.IsError)
            {
                // Timeouts and exceptions count as missing; device errors count as missing only
                // for these three codes.
                return result.Error.Match(
                    timeout: e => false,
                    communication: e =>
                    {
                        var error = CommandStatusCode.Parse(e.Reply.Reason);
                        return !(error == CommandStatusCode.GfwFmNotOpen || error == CommandStatusCode.GfwInvalidFilename || error == CommandStatusCode.GfwNoMatchingFile);
                    }, exception: e => false);
            }

            return true;
        }
        
        public async Task<byte[]> ReadFile(string filename)
        {
            var result = await device.Send(FileCommand.ReadFileHeader, filename);

            if(result.IsError)
            {
                throw new FilesException($"Error whilst reading file header for {filename}: {result.Error}");
            }

            var size = result.Value;

            // Defer makes each repeat send a fresh read request, so segments are pulled one at a
            // time until a short one arrives.
            var dataTask = Observable.Defer(() => device.Send(FileCommand.ReadNextFileSegment, 0).ToObservable())
                                     .Repeat()
                                     .TakeWhile(segment =>
                                     {
                                         if(segment.IsError)
                                         {
                                             segment.Error.Match(timeout: e => throw new TimeoutException("Timeout whilst reading file header"),
                                                                 communication: e => throw new FilesException($"Error when reading file segments"),
                                                                 exception: e => throw new Exception("Unknown exception when when reading file header", e));

                                             // never end up here
                                             return false;
                                         }

                                         return true;
                                     })
                                     .Select(value => value.Value)
                                     .TakeUntil(segment => segment.Length < 55) // Last segment will have length < 55
                                     .Aggregate(new BitList(),
                                                (list, data) =>
                                                {
                                                    list.AddRange(data.AsBitList());
                                                    return list;
                                                })
                                     .Select(list => list.ToByteArray())
                                     .Take(1)
                                     .ToTask();

            // must start observing the segments in order to send the command to read
            var data = await dataTask;

            // Guards against a transfer that ends early or runs long.
            if(data.Length != size)
            {
                throw new FilesException($"Read error: Expected a file size of {size} when reading {filename} but read {data.Length}");
            }

            return data;
        }

        public async Task DeleteFile(string filename, CancellationToken cancellationToken)
        {
            // no 'result' since the device will not ack the payload
            await device.Send(FileCommand.DeleteFile, filename);

            // Wait until it's done... it might take some time, so we can't block
            while(await device.Send(FileCommand.GetDeletionStatus) == DeletionStatus.InProgress)
            {
                // Cancellation is only checked after a delay, so at least one status poll always
                // happens.
                await Task.Delay(50);

                if(cancellationToken.IsCancellationRequested)
                {
                    break;
                }
            }
        }

        public async Task WriteFile(string filename, byte[] data)
        {
            // The header must come first, because it tells the device the name and size before any
            // segment.
            await WriteFileHeaderInformation(filename, data);
            await WriteFileSegments(data);
        }

        public async Task ValidateChecksum(string filename, byte[] data)
        {
            // read the file and validate the contents
            var jsonFromDevice = await ReadFile(filename);
            // Comparing the bytes read back also proves the device returned them all.
            if(!data.SequenceEqual(jsonFromDevice))
            {
                throw new FilesException("When checking the transmitted file, the contents did not match");
            }
        }

        private async Task WriteFileHeaderInformation(string filename, byte[] data)
        {
            var result = await device.Send(FileCommand.WriteFileHeader, new FileHeader(filename, data.Length));

            if(result.IsError)
            {
                throw new FilesException($"Failed to write file header information for file {filename} with data {data}");
            }
        }

        /// <summary>
        /// Zero in the first payload byte means more to come and one means done; other values are
        /// dropped.
        /// </summary>
        private IObservable<FileInfo> GetFilesByFilter(string filter)
        {
            // Stop observing once the files are complete
            return device.Observe(FileCommand.GetDir, filter)
                         .TakeUntil(result => result.Payload[0] == 1) // 1 means directory listing done
                         .Where(result => result.Payload[0] == 0) // 0 means more to come
                         .Select(result =>
                         {
                             /*
                              Results are one per packet reported back from the device in the following format
                              
                              Byte 0: Five bits length (0 = done with listing), 1 bit "...more messages later" and two bits tag value
                              Byte 1: Filesize
                              Byte 2: Atrtibutes - flags concerning the file. Currently only bit 1 \ 255 is used for archive flag. 
                                    The archive flag is meant to help the host application differentiate between “old” and “new” files. 
                                    The way it is supposed to be used is: 
                                     * When a file is written to the headset, it will have the flag set. 
                                     * When the headset boots up, it sends a file directory listing to the host. Files with this flag set have their flag cleared. 
                                     * When the host application reads a file from the headset, as well as when the file has been verified to have been written correctly, this flag is cleared. 
                             
                              */

                             var length = result.Payload[0] & 31;// 000_11111 - to read length we strip of the "...more messages later" and the two bits tag value
                             // The size is a single byte, so files over 255 bytes report a wrong
                             // size.
                             var filesize = result.Payload[1];
                             var attributes = result.Payload[2];

                             // The five length bits cover size, attributes and name, so the name
                             // is length minus 2 bytes.
                             var name = Encoding.ASCII.GetString(result.Payload, 3, length - 2); // minus 2 accounts for the size and attribute fields

                             // Only bit 0 of the attributes is read, as the archive flag.
                             return new FileInfo(name, filesize, (attributes & 1) != 0);
                         });
        }

        /// <summary>
        /// Stops at the first failed segment, so no later sequence numbers get sent.
        /// </summary>
        private async Task WriteFileSegments(byte[] data)
        {
            // File must be broken into 'segments' of data that can be sent to the device
            foreach(var segment in FileSegment.From(data))
            {
                var segResult = await device.Send(FileCommand.WriteFileSegment, segment.Data);
                if(segResult.IsError)
                {
                    throw new FilesException($"Write file segment error at sequence {segment.SequenceNr}");
                }
            }
        }
    }
}
