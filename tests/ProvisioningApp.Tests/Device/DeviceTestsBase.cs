/*
 * Builds a library host through BackendFixture with this test's recorded app and enrollment state,
 * then starts the SDK so tests can reach the simulated device. Start must run before Api, Device,
 * Manipulator or Get, which all read Host. StateRecorder sends every interface call through a
 * DispatchProxy to one locked Invoke. Invoke keeps property values in a dictionary, records method
 * calls in order and copies a few side effects of the app state; tests read that record directly
 * or poll it with Called.
 */
using System.Reflection;
using alroZa.Core.IoC;
using CytaDor.TorsaLia.DeviceModels.Contracts.Devices;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;
using CytaDor.TorsaLia.ProvisioningAppClient.Services;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ProvisioningApp.Tests.Library;
using Xunit;

namespace ProvisioningApp.Tests.Device;

/// <summary>
/// A host of the library as the program builds it, beside the backend stand-in, with the recorded
/// app and enrollment state, and the device SDK started on the simulated device of devices.json.
/// </summary>
public abstract class DeviceTestsBase(BackendFixture backend) : IClassFixture<BackendFixture>, IDisposable
{
    protected BackendFixture Backend { get; } = backend;

    protected StateRecorder State { get; } = new();

    protected IHost Host { get; private set; } = null!;

    protected Api Api => (Api)Get<ISdkApiProvider>().Api;

    protected SimulatedDevice Device => Api.Devices[0];

    protected ISdkDeviceManipulator Manipulator => Get<ISdkDeviceManipulator>();

    /// <summary>
    /// Host stays null until Start runs, so a test that never started disposes nothing.
    /// </summary>
    public void Dispose() => Host?.Dispose();

    protected async Task Start(params (string Key, string? Value)[] settings)
    {
        // These singletons are added after the fixture's own StateRecorder state, so these are the
        // ones resolved; caller settings come after the three SdkConfig entries and so replace any
        // of them with the same key.
        Host = Backend.BuildHost(
            services => services.AddSingleton(State.AppState).AddSingleton(State.EnrollmentState),
            [("SdkConfig.AppId", "tests"), ("SdkConfig.AppName", "ProvisioningApp.Tests"), ("SdkConfig.PartnerKey", "test-partner-key"), .. settings]);
        await Get<ISdkService>().Initialize();
    }

    protected T Get<T>() where T : notnull => Host.Services.GetRequiredService<T>();
}

/// <summary>
/// Stands in for the program's app and enrollment state, which this test host cannot load: it
/// records the calls in order, keeps what is set, holds the device attached last and its new firmware,
/// and sends the message of a finished firmware update's exit code, as the app state does.
/// </summary>
[DoNotRegisterInIoc]
public sealed class StateRecorder
{
    private readonly List<(string Name, object?[] Args)> calls = [];
    /// <summary>
    /// Seeded so that reading RequiredFirmwareVersions gives an empty dictionary rather than null.
    /// </summary>
    private readonly Dictionary<string, object?> values = new() { ["RequiredFirmwareVersions"] = new Dictionary<int, FirmwareResponse>() };

    private readonly FwuExitCodeClassifier classifier;

    public StateRecorder()
    {
        AppState = Recording.Create<IAppState>(this);
        EnrollmentState = Recording.Create<IEnrollmentState>(this);
        // The classifier talks to the proxied AppState, so what it sends is recorded too; lock is
        // reentrant on one thread, so those nested calls from inside Invoke do not deadlock.
        classifier = new FwuExitCodeClassifier(AppState);
    }

    public IAppState AppState { get; }

    public IEnrollmentState EnrollmentState { get; }

    public string[] Names()
    {
        lock (calls)
        {
            return calls.Select(call => call.Name).ToArray();
        }
    }

    public object?[] FirstArguments(string name)
    {
        lock (calls)
        {
            return calls.Where(call => call.Name == name).Select(call => call.Args[0]).ToArray();
        }
    }

    /// <summary>
    /// Waits until the call has been made the given number of times, and gives its arguments then.
    /// </summary>
    public async Task<object?[]> Called(string name, int times = 1)
    {
        // Polls every 20 ms for up to 5 s; with times 2 it returns the arguments of the second
        // matching call.
        for (var deadline = DateTime.UtcNow.AddSeconds(5); ; await Task.Delay(20))
        {
            lock (calls)
            {
                var made = calls.Where(call => call.Name == name).ToArray();
                if (made.Length >= times)
                {
                    return made[times - 1].Args;
                }
            }

            // Checked outside the lock, so the recording calls are not blocked while the assertion
            // fails the test.
            Assert.True(DateTime.UtcNow < deadline, $"{name} was not called {times} time(s)");
        }
    }

    private object? Invoke(MethodInfo method, object?[] args)
    {
        lock (calls)
        {
            switch (method.Name)
            {
                case var getter when getter.StartsWith("get_", StringComparison.Ordinal):
                    // "get_ClientDevice" reads the key "ClientDevice"; a missing or null value for
                    // a value-type return gives its default instance, for example false for a
                    // bool.
                    return values.GetValueOrDefault(getter[4..]) ?? (method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null);
                case var setter when setter.StartsWith("set_", StringComparison.Ordinal):
                    // Property reads and writes return early, so they never appear in Names,
                    // FirstArguments or Called.
                    values[setter[4..]] = args[0];
                    return null;
                case nameof(IAppState.DeviceAttached):
                    values[nameof(IAppState.ClientDevice)] = args[0];
                    break;
                case nameof(IAppState.DeviceDetached):
                    values[nameof(IAppState.ClientDevice)] = null;
                    break;
                case nameof(IAppState.FirmwareUpdateFinished):
                    // Runs the action for the finished update's exit code, which may set values or
                    // call back into AppState.
                    classifier.GetDescriptionAndMessage(((OutputWithExitCode)args[0]!).ExitCode).Action();
                    break;
                case nameof(IAppState.UpdateClientDeviceNewFirmwareVersion):
                    // Replaces the stored device with a copy whose NewFirmware version is the
                    // argument's text.
                    values[nameof(IAppState.ClientDevice)] = (values[nameof(IAppState.ClientDevice)] as ClientDevice)! with { NewFirmware = new Firmware { Version = args[0]!.ToString() } };
                    break;
            }

            calls.Add((method.Name, args));
            return null;
        }
    }

    [DoNotRegisterInIoc]
    public class Recording : DispatchProxy
    {
        private StateRecorder? recorder;

        public static T Create<T>(StateRecorder recorder) where T : class
        {
            // DispatchProxy builds the proxy with a parameterless constructor, so the recorder is
            // assigned after creation.
            var proxy = Create<T, Recording>();
            ((Recording)(object)proxy).recorder = recorder;
            return proxy;
        }

        /// <summary>
        /// A call with no arguments arrives as an empty array, so Invoke never sees null.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => recorder!.Invoke(targetMethod!, args ?? []);
    }
}
