// Stand-in for the device SDK core, which is not served: the SDK's base exception and the
// observable and task helpers the modules use.
using System.Reactive.Linq;
using System.Runtime.Serialization;

namespace Fenlario.NET.Sdk.ToolsAndHelpers;

public enum ErrorType
{
    Other,
    FeatureNotSupported,
    DeviceError
}

[Serializable]
public class FenlarioException : Exception
{
    public FenlarioException(string message) : this(message, ErrorType.Other)
    {
    }

    public FenlarioException(string message, ErrorType errorType) : base(message)
    {
        ErrorType = errorType;
    }

    public FenlarioException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected FenlarioException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public ErrorType ErrorType { get; }
}

public static class ObservableExtensions
{
    /// <summary>
    /// Runs one task at a time, in the order of the source.
    /// </summary>
    public static IObservable<TOut> SelectAsync<TIn, TOut>(this IObservable<TIn> source, Func<TIn, Task<TOut>> selector)
        => source.Select(item => Observable.FromAsync(() => selector(item))).Concat();

    public static IObservable<T> RemapError<T, TException>(this IObservable<T> source, Exception replacement)
        where TException : Exception
        => source.Catch<T, TException>(_ => Observable.Throw<T>(replacement));

    public static IObservable<TOut> SelectNotNull<TIn, TOut>(this IObservable<TIn> source, Func<TIn, TOut> selector)
        => source.Select(selector).Where(item => item is not null);
}

public static class TaskExtensions
{
    /// <summary>
    /// Fails with a TimeoutException when the task has not finished within the timeout.
    /// </summary>
    public static Task TimeoutAfter(this Task task, TimeSpan timeout) => task.WaitAsync(timeout);
}
