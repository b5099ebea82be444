using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace alroZa.Core
{
	/// Extension-class that provides some LINQ-support for enumerables that return tasks
	public static class AsyncExtensions
	{
		/// First element of the collection.
		/// Type of the task property.
		public static Task<T> FirstAsync<T>(this Task<IEnumerable<T>> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			// Blocks on t.Result only after the antecedent finishes; a faulted or cancelled source
			// surfaces as AggregateException, and an empty sequence throws from First.
			return collection.ContinueWith(t => t.Result.First(), TaskScheduler.Default);
		}

		/// First element of the collection.
		/// Type of the async enumerable.
		public static async Task<T> FirstAsync<T>(this IAsyncEnumerable<T> collection)
		{
			// Throws InvalidOperationException on an empty sequence, matching the synchronous
			// First message.
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			// Returns on the first element, so disposal of the enumerator stops the source early
			// without reading the rest.
			await foreach (var t in collection)
			{
				return t;
			}

			throw new InvalidOperationException("Sequence contains no elements");
		}

		/// First element of the collection.
		/// Type of the task property.
		public static Task<T> FirstOrDefaultAsync<T>(this Task<IEnumerable<T>> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			return collection.ContinueWith(t => t.Result.FirstOrDefault(), TaskScheduler.Default);
		}

		/// First element of the collection.
		/// Type of the async enumerable.
		public static async Task<T> FirstOrDefaultAsync<T>(this IAsyncEnumerable<T> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			await foreach (var t in collection)
			{
				return t;
			}

			// An empty sequence yields default(T), so null for reference types and zero for
			// numbers.
			return default;
		}

		/// Only element of the collection.
		/// Type of the item in the task property.
		public static Task<T> SingleAsync<T>(this Task<IEnumerable<T>> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			return collection.ContinueWith(t => t.Result.Single(), TaskScheduler.Default);
		}

		/// Returns the only element of the collection and throws an exception when the collection contains no element or 
		/// more than one element.
		/// Item type.
		public static async Task<T> SingleAsync<T>(this IAsyncEnumerable<T> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			// A separate flag is needed because default(T) can be a legitimate element value.
			bool itemSet = false;
			T result = default;
		
			// The whole sequence is read, since a second element must be seen to reject it.
			await foreach (var t in collection)
			{
				// Throws as soon as the second element arrives instead of reading further.
				if (itemSet)
				{
					throw new InvalidOperationException("Sequence contains more than one element");
				}
			
				itemSet = true;
				result = t;
			}
		
			if (!itemSet)
			{
				throw new InvalidOperationException("Sequence contains no elements");
			}
		
			return result;
		}

		/// Only element of the collection, or the default value when it is empty.
		/// Type of the task property.
		public static Task<T> SingleOrDefaultAsync<T>(this Task<IEnumerable<T>> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			return collection.ContinueWith(t => t.Result.SingleOrDefault(), TaskScheduler.Default);
		}

		/// Returns the only element of the collection or the default value when the collection contains no element,
		/// and throws an exception when the collection contains more than one element.
		/// Item type.
		public static async Task<T> SingleOrDefaultAsync<T>(this IAsyncEnumerable<T> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			bool itemSet = false;
			T result = default;
		
			// Same single-element rule as SingleAsync, but an empty sequence returns default
			// instead of throwing.
			await foreach (var t in collection)
			{
				if (itemSet)
				{
					throw new InvalidOperationException("Sequence contains more than one element");
				}
			
				itemSet = true;
				result = t;
			}
		
			return result;
		}

		/// Returns a list without checking the task result
		public static Task<List<T>> ToListAsync<T>(this Task<IEnumerable<T>> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			// The doc's "without checking" means a faulted or cancelled source is not inspected;
			// reading Result rethrows it wrapped in AggregateException.
			return collection.ContinueWith(t => t.Result.ToList(), TaskScheduler.Default);
		}

		/// Returns a list holding all elements of the asynchronous collection.
		public static async Task<List<T>> ToListAsync<T>(this IAsyncEnumerable<T> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			List<T> result = new List<T>();
			// Buffers every element in memory; an unbounded sequence never completes.
			await foreach (var t in collection)
			{
				result.Add(t);
			}

			return result;
		}

		/// Determines whether all the elements of the collection satisfy the condition.
		/// Item type.
		public static Task<bool> AllAsync<T>(this Task<IEnumerable<T>> collection, Func<T, bool> predicate)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			// The predicate is not null-checked here; a null one throws inside the continuation,
			// faulting the returned task.
			return collection.ContinueWith(t => t.Result.All(predicate), TaskScheduler.Default);
		}

		/// Determines whether all the elements of the collection satisfy the condition.
		/// Item type of the collection.
		/// asynchronous collection
		/// delegate that defines the condition to be met
		/// task indicating if all elements meet the condition
		public static async Task<bool> AllAsync<T>(this IAsyncEnumerable<T> collection, Func<T, bool> predicate)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));
			ArgumentNullException.ThrowIfNull(predicate, nameof(predicate));

			// Stops at the first failing element; an empty sequence yields true.
			await foreach (var t in collection)
			{
				if (!predicate(t))
				{
					return false;
				}
			}

			return true;
		}

		/// Determines whether the collection contains any elements.
		/// Item type of the collection.
		public static Task<bool> AnyAsync<T>(this Task<IEnumerable<T>> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			return collection.ContinueWith(t => t.Result.Any(), TaskScheduler.Default);
		}

		/// Determines whether the collection contains any elements.
		/// Item type of the collection.
		public static async Task<bool> AnyAsync<T>(this IAsyncEnumerable<T> collection)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			// Only the first element is requested, so an infinite sequence still completes.
			await foreach (var t in collection)
			{
				return true;
			}

			return false;
		}

		/// Determines whether any elements of the collection satisfy the condition.
		/// Item type of the collection.
		public static Task<bool> AnyAsync<T>(this Task<IEnumerable<T>> collection, Func<T, bool> predicate)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));

			return collection.ContinueWith(t => t.Result.Any(predicate), TaskScheduler.Default);
		}

		/// Determines whether any elements of the collection satisfy the condition.
		/// Item type of the collection.
		public static async Task<bool> AnyAsync<T>(this IAsyncEnumerable<T> collection, Func<T, bool> predicate)
		{
			ArgumentNullException.ThrowIfNull(collection, nameof(collection));
			ArgumentNullException.ThrowIfNull(predicate, nameof(predicate));

			// Stops at the first match; an empty sequence yields false.
			await foreach (var t in collection)
			{
				if (predicate(t))
				{
					return true;
				}
			}

			return false;
		}
	}
}
