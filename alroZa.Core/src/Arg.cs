/*
 * Guard methods that throw ArgumentNullException when an argument is null, or when a string is
 * null or empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace alroZa.Core
{
	public static class Arg
	{
		public static void NotNull([ValidatedNotNull, NotNull] object value)
		{
			NotNull(value, null);
		}

		public static void NotNull([ValidatedNotNull, NotNull] object value, string message)
		{
			if (value == null)
			{
				// The one-string constructor treats message as the parameter name.
				throw new ArgumentNullException(message);
			}
		}

		public static void NotNullOrEmpty([ValidatedNotNull, NotNull] string value, string message)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException(message);
			}
		}
	}
}
