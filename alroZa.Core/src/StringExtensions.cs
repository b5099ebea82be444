using System;
using System.IO;

namespace alroZa.Core
{
	/// <summary>
	/// String helpers shared across the library.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Converts a string to an ordinal hash code.
		/// </summary>
		/// <param name="str">The string to hash.</param>
		/// <returns>
		/// A 32-bit signed hash code calculated from the value of the <paramref name="str" />
		/// parameter using ordinal string comparisons.
		/// </returns>
		public static int GetHashCodeOrdinal(this string str)
		{
			ArgumentNullException.ThrowIfNull(str, nameof(str));

			// Ordinal hashing is culture-independent, but string hash codes are randomized per
			// process in .NET, so values must not be persisted.
			return str.GetHashCode(StringComparison.Ordinal);
		}
		
		internal static Stream ToStream(this string str)
		{
			var stream = new MemoryStream();
			// Writer is not disposed, because disposing it would also close the returned stream;
			// encoding is UTF-8 without BOM.
			var writer = new StreamWriter(stream);
			writer.Write(str);
			writer.Flush();
			// Rewinds so the caller reads from the start of the written text.
			stream.Position = 0;
			return stream;
		}
		
	}
}
