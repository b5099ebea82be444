using alroZa.ShellHost;
using Microsoft.Extensions.Hosting;

namespace ProvisioningApp.Tests;

internal static class TestHost
{
    /// <summary>
    /// Builds the host as the program does, with the given environment variables set meanwhile.
    /// </summary>
    public static IHost Build(params (string Name, string? Value)[] environment)
    {
        foreach (var (name, value) in environment) Environment.SetEnvironmentVariable(name, value);
        return AlrozaShellHost.CreateBuilder("ProvisioningAppTests").Build();
    }

    public static T Get<T>(this IHost host) where T : notnull =>
        (T)(host.Services.GetService(typeof(T)) ?? throw new InvalidOperationException($"{typeof(T)} not registered"));
}
