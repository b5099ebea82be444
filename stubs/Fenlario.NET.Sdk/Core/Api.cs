// Stand-in for the device SDK core, which is not served: the SDK's entry object. It starts with the
// simulated devices listed in devices.json, all attached, and raises attach and detach as tests or
// a host attach and detach them.
using System.Text.Json;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Core;

public sealed class Api : IApi, IApiInternal
{
    private readonly List<SimulatedDevice> devices;

    private Api(Config config, List<SimulatedDevice> devices)
    {
        Logger = config.Logger;
        this.devices = devices;
    }

    public ILogger? Logger { get; }

    /// <summary>
    /// Every simulated device this API knows, attached or not.
    /// </summary>
    public IReadOnlyList<SimulatedDevice> Devices
    {
        get
        {
            lock (devices)
            {
                return devices.ToArray();
            }
        }
    }

    public IEnumerable<IDevice> CurrentDevices => Devices.Where(device => device.IsAttached).ToArray();

    public event EventHandler<IDevice>? DeviceAttached;

    public event EventHandler<IDevice>? DeviceDetached;

    public static Api Create(Config config)
    {
        ArgumentException.ThrowIfNullOrEmpty(config.AppId);
        ArgumentException.ThrowIfNullOrEmpty(config.AppName);
        ArgumentException.ThrowIfNullOrEmpty(config.PartnerKey);

        var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "devices.json"));
        var data = JsonSerializer.Deserialize<DeviceData[]>(json, new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip })!;
        config.Logger?.Write($"Device SDK started for {config.AppName} ({config.AppId}) with {data.Length} simulated devices");

        return new Api(config, data.Select(device => new SimulatedDevice(device)).ToList());
    }

    public void Attach(SimulatedDevice device)
    {
        lock (devices)
        {
            if (!devices.Contains(device))
            {
                devices.Add(device);
            }
        }

        device.IsAttached = true;
        Logger?.Write($"Device {device.SerialNumber} attached");
        DeviceAttached?.Invoke(this, device);
    }

    public void Detach(SimulatedDevice device)
    {
        device.IsAttached = false;
        Logger?.Write($"Device {device.SerialNumber} detached");
        DeviceDetached?.Invoke(this, device);
    }
}

/// <summary>
/// What the SDK is started with: the application's id and name and the partner key.
/// </summary>
public class Config(string appId, string appName, string partnerKey)
{
    public string AppId { get; } = appId;

    public string AppName { get; } = appName;

    public string PartnerKey { get; } = partnerKey;

    public ILogger? Logger { get; init; }
}

public class DeviceDisconnectedException(string serialNumber)
    : DeviceConnectorException($"The device {serialNumber} is not attached");
