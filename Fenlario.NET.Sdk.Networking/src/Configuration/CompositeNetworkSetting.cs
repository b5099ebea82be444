/*
 * Presents several sub-settings of the same type as one setting. Delete and Update start on every
 * sub-setting at once and finish when all have finished. Read reports a value only when all
 * sub-settings agree.
 */
namespace Fenlario.NET.Sdk.Networking.Configuration;

using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using ToolsAndHelpers;

internal class CompositeNetworkSetting<T>(IReadOnlyList<INetworkSetting<T>> subSettings, Func<NetworkingException> makeManyValuesException) : INetworkSetting<T>
{
    public Task Delete() => Task.WhenAll(subSettings.Select(s => s.Delete()));

    /// <summary>
    /// Distinct leaves one value when every sub-setting matches, and SingleAsync then returns it.
    /// Differing values, or an empty sub-setting list, make SingleAsync throw
    /// InvalidOperationException, which is swapped for the networking exception.
    /// makeManyValuesException is called each time Read is called, even when the read succeeds.
    /// </summary>
    public Task<T> Read()
        => subSettings
            .ToObservable()
            .SelectAsync(s => s.Read())
            .Distinct() // Like Single, but without the exception when they are all the same
            .SingleAsync()
            .RemapError<T, InvalidOperationException>(makeManyValuesException()).ToTask();

    public Task Update(T value) => Task.WhenAll(subSettings.Select(s => s.Update(value)));
}
