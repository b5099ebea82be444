namespace alroZa.Core.Collections;

/// <summary>
/// A thread-safe dictionary that supports async operations when getting or adding items.
/// </summary>
/// <typeparam name="TKey">The type of the keys.</typeparam>
/// <typeparam name="TValue">The type of the values.</typeparam>
public sealed class ConcurrentAsyncDictionary<TKey, TValue> : IDisposable
{
    private readonly SemaphoreSlim _globalLock = new(1);
    private readonly Dictionary<TKey, TValue> _dictionary = new();

    /// <summary>
    /// Gets the value for the specified key, or adds a new value using the provided async factory if the key does not exist.
    /// </summary>
    /// <param name="key">The key to look up or add.</param>
    /// <param name="createValueFunc">An async function to create a new value if the key is not found.</param>
    /// <returns>The existing or newly created value for the specified key.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="createValueFunc"/> is null.</exception>
    public async Task<TValue> GetOrAdd(TKey key, Func<TKey, Task<TValue>> createValueFunc)
    {
        // The factory runs under the lock, so each key is created once; if it throws, nothing is
        // stored and a later call retries.
        ArgumentNullException.ThrowIfNull(createValueFunc);

        try
        {
            // WaitAsync sits inside try, so if it throws, the finally Release still runs.
            await _globalLock.WaitAsync();

            if (_dictionary.TryGetValue(key, out var value))
            {
                return value;
            }

            var newValue = await createValueFunc(key);

            _dictionary.Add(key, newValue);

            return newValue;
        }
        finally
        {
            _globalLock.Release();
        }
    }

    /// <summary>
    /// Releases the resources used by the <see cref="ConcurrentAsyncDictionary{TKey, TValue}"/>.
    /// </summary>
    public void Dispose()
    {
        _globalLock.Dispose();
    }
}
