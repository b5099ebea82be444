/*
 * Extension helpers that copy fixed-size fields out of a byte buffer and turn them into an IPv4
 * address or a MAC address, plus a prefix test on byte arrays.
 */
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Fenlario.NET.Sdk.Networking {
    internal static class ByteArrayExtensions {
        public static IPAddress ParseIP4Addr(this byte[] bytes, int at) {
            return new IPAddress(bytes.Slice(at, 4));
        }


        public static PhysicalAddress ParseMacAddr(this byte[] bytes, int at) {
            return new PhysicalAddress(bytes.Slice(at, 6));
        }


        /// <summary>
        /// Copies up to count bytes from start; past the end of the array it returns fewer bytes,
        /// or an empty array, rather than throwing.
        /// </summary>
        public static byte[] Slice(this byte[] bytes, int start, int count) {
            return bytes.Skip(start).Take(count).ToArray();
        }


        /// <summary>
        /// A container shorter than the content gives false; an empty content always gives true.
        /// </summary>
        public static bool StartsWith(this byte[] container, byte[] content) {
            // Zip stops at the shorter sequence, so the length check is what makes every content
            // byte get compared.
            return container.Length >= content.Length && container.Zip(content, (a, b) => a == b).All(areEqual => areEqual);
        }
    }
}
