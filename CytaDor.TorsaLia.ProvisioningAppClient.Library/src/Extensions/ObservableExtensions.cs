using System;
using System.Collections.Generic;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;

/// <summary>
/// Helpers that subscribe and keep the returned handle so the owner can dispose all subscriptions
/// together.
/// </summary>
public static class ObservableExtensions
{
    /// <summary>
    /// Adds a disposable subscription to the specified subscriptions list.
    /// </summary>
    /// <typeparam name="T">The type of data produced by the observable.</typeparam>
    /// <param name="observable">The observable to subscribe to.</param>
    /// <param name="action">A delegate that represents the action to perform on each observed item.</param>
    /// <param name="subscriptions">The list of subscriptions to add to.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="subscriptions"/> is null.</exception>
    public static void Subscribe<T>(this IObservable<T> observable, Action<T> action, List<IDisposable> subscriptions)
    {
        // Checked before subscribing so a null list never leaves a live subscription that nobody
        // holds.
        ArgumentNullException.ThrowIfNull(subscriptions);

        var subscription = observable.Subscribe(action);
        subscriptions.Add(subscription);
    }

    /// <summary>
    /// Adds a disposable subscription to the specified subscriptions list.
    /// </summary>
    /// <typeparam name="T">The type of data produced by the observable.</typeparam>
    /// <param name="observable">The observable to subscribe to.</param>
    /// <param name="subscriptions">The list of subscriptions to add to.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="subscriptions"/> is null.</exception>
    public static void Subscribe<T>(this IObservable<T> observable, List<IDisposable> subscriptions)
    {
        ArgumentNullException.ThrowIfNull(subscriptions);

        // Subscribes with no handler, only to start the observable's side effects.
        var subscription = observable.Subscribe();
        subscriptions.Add(subscription);
    }

    /// <summary>
    /// Adds a disposable subscription to the specified subscriptions dictionary.
    /// </summary>
    /// <typeparam name="T">The type of data produced by the observable.</typeparam>
    /// <param name="observable">The observable to subscribe to.</param>
    /// <param name="action">A delegate that represents the action to perform on each observed item.</param>
    /// <param name="subscriptions">The dictionary of subscriptions to add to.</param>
    /// <param name="key">The key to use for storing the subscription.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="subscriptions"/> is null.</exception>
    public static void Subscribe<T>(this IObservable<T> observable, Action<T> action, Dictionary<string, IDisposable> subscriptions, string key)
    {
        // Checked before subscribing so a null dictionary never leaves an orphaned live
        // subscription.
        ArgumentNullException.ThrowIfNull(subscriptions);

        var subscription = observable.Subscribe(action);
        // An existing entry under the same key is overwritten without being disposed, so its
        // subscription keeps running unless the caller disposes it first.
        subscriptions[key] = subscription;
    }

    /// <summary>
    /// Adds a disposable subscription to the specified subscriptions dictionary.
    /// </summary>
    /// <typeparam name="T">The type of data produced by the observable.</typeparam>
    /// <param name="observable">The observable to subscribe to.</param>
    /// <param name="subscriptions">The dictionary of subscriptions to add to.</param>
    /// <param name="key">The key to use for storing the subscription.</param>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="subscriptions"/> is null.</exception>
    public static void Subscribe<T>(this IObservable<T> observable, Dictionary<string, IDisposable> subscriptions, string key)
    {
        ArgumentNullException.ThrowIfNull(subscriptions);

        var subscription = observable.Subscribe();
        subscriptions[key] = subscription;
    }
}
