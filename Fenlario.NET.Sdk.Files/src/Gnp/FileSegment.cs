using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenlario.NET.Sdk.Files.Gnp
{
    /// <summary>
    /// A file segment is used to send the contents of a file to the device
    /// </summary>
    internal class FileSegment
    {
        public FileSegment(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }

        /// <summary>
        /// Byte 1 of the framed data is the sequence number; byte 0 is the length byte.
        /// </summary>
        public byte SequenceNr => Data[1];

        // Total number of bytes cannot exceed 56 (excluding overhead)
        // ... specifically, 57 - so the actual file segment data gets block size 55
        private const byte MAX_FILEDATA_BYTES_PER_BLOCK = 55; 
        /// <summary>
        /// Set in every segment's length byte alongside the count.
        /// </summary>
        private const byte NEXT_BLOCK = 0b0100_0000; 

        /// <summary>
        /// Empty data yields no segments. The byte counter wraps after 256 segments, about 14 KB of
        /// data.
        /// </summary>
        public static IEnumerable<FileSegment> From(byte[] data)
        {
            int bytesWritten = 0;
            byte sequenceNumber = 0;
            while(bytesWritten < data.Length)
            {
                // Full segments carry 55 bytes; only the last may be shorter.
                var bytesInThisBlock = Math.Min(data.Length - bytesWritten, MAX_FILEDATA_BYTES_PER_BLOCK);

                // overhead bytes: 2 right now (length and sequence number)
                var sliceWithOverhead = new byte[bytesInThisBlock + 2];
                // Length counts the sequence byte plus data: a full segment gives 0x40 | 56 =
                // 0x78.
                sliceWithOverhead[0] = (byte)(NEXT_BLOCK | (bytesInThisBlock + 1)); // length is remainder (+ the sequence number!)
                sliceWithOverhead[1] = sequenceNumber;

                Array.Copy(data, bytesWritten, sliceWithOverhead, 2, bytesInThisBlock);

                yield return new FileSegment(sliceWithOverhead);

                bytesWritten += bytesInThisBlock;
                sequenceNumber++;
            }
        }
    }
}
