// Stand-in for the device, which is not served: a simulated meeting-room camera behind a GNP
// channel. It handles the frames written to it one after another, keeps files, settings and named
// properties, and can be attached and detached through the Api. The GNP answers are in
// SimulatedDevice.Gnp.cs.
using System.Globalization;
using System.Reactive.Subjects;
using System.Text.Json;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Properties;

namespace Fenlario.NET.Sdk.Comm;

public sealed partial class SimulatedDevice : IDeviceInternal
{
    private const string DateTimeProperty = "dateTime";
    private const string AgentEnabledProperty = "torsaLiaRemoteManagementEnabled";
    private static readonly TimeSpan AgentStepTime = TimeSpan.FromMilliseconds(100);

    private readonly DeviceData data;
    private readonly GnpChannel channel;
    private readonly object gate = new();
    private readonly object queueGate = new();
    private readonly Subject<GnpFrame> output = new();
    private readonly Subject<(string Name, PropertyValue Value)> propertyChanges = new();
    private readonly Dictionary<string, PropertyValue> properties;
    private readonly Dictionary<string, byte[]> files = new(StringComparer.Ordinal);
    private readonly List<SimulatedWiFiNetwork> networks;
    private Task queue = Task.CompletedTask;
    private TimeSpan clockOffset;
    private volatile bool isAttached = true;

    internal SimulatedDevice(DeviceData data)
    {
        this.data = data;
        channel = new GnpChannel(this);
        properties = data.Properties.ToDictionary(property => property.Key, property => ToPropertyValue(property.Value));
        networks = [.. data.WiFiNetworks];
        SeedSettings();
    }

    public string SerialNumber => data.SerialNumber;

    public string Name => data.Name;

    public int ProductId => data.ProductId;

    public int VendorId => data.VendorId;

    /// <summary>
    /// Detaching drops what lives only while the device is plugged in: the Wi-Fi connection, open
    /// file transfers and the network event subscription.
    /// </summary>
    public bool IsAttached
    {
        get => isAttached;
        internal set
        {
            isAttached = value;
            if (!value)
            {
                Run(ResetConnection);
            }
        }
    }

    public IReadOnlyDictionary<string, byte[]> Files
    {
        get
        {
            lock (gate)
            {
                return new Dictionary<string, byte[]>(files);
            }
        }
    }

    internal GnpAddress Address { get; } = new();

    internal IObservable<GnpFrame> Output => output;

    internal IObservable<(string Name, PropertyValue Value)> PropertyChanges => propertyChanges;

    public IGnpChannel GetGnpChannel() => channel;

    public void AddWiFiNetwork(SimulatedWiFiNetwork network)
    {
        lock (gate)
        {
            networks.Add(network);
        }
    }

    public bool HasProperty(string name)
    {
        lock (gate)
        {
            return name == DateTimeProperty || properties.ContainsKey(name);
        }
    }

    public PropertyValue GetProperty(string name)
    {
        EnsureAttached();
        lock (gate)
        {
            return name == DateTimeProperty ? Clock() : properties[name];
        }
    }

    /// <summary>
    /// Sets all values or none: each must name a property of the device and keep its kind.
    /// Enabling the agent starts it, and it reports its progress in torsaLiaStatus.
    /// </summary>
    public void SetProperties(IReadOnlyDictionary<string, PropertyValue> values)
    {
        EnsureAttached();
        lock (gate)
        {
            foreach (var (name, value) in values)
            {
                var current = name == DateTimeProperty ? Clock() : properties[name];
                if (current.GetType() != value.GetType())
                {
                    throw new ArgumentException($"The property {name} does not take a {value.GetType().Name}");
                }
            }

            foreach (var (name, value) in values)
            {
                if (name == DateTimeProperty)
                {
                    SetClock((ObjectPropertyValue)value);
                }
                else
                {
                    properties[name] = value;
                }
            }
        }

        foreach (var (name, value) in values)
        {
            propertyChanges.OnNext((name, value));
        }

        if (values.TryGetValue(AgentEnabledProperty, out var enabled) && enabled is BooleanPropertyValue { Value: true })
        {
            Run(StartAgent);
        }
    }

    internal void Receive(GnpFrame frame) => Run(() => Handle(frame));

    private void EnsureAttached()
    {
        if (!IsAttached)
        {
            throw new DeviceDisconnectedException(SerialNumber);
        }
    }

    private void Run(Action work)
    {
        lock (queueGate)
        {
            queue = queue.ContinueWith(_ => work(), TaskScheduler.Default);
        }
    }

    private void After(TimeSpan delay, Action work) => Task.Delay(delay).ContinueWith(_ => Run(work), TaskScheduler.Default);

    private ObjectPropertyValue Clock()
    {
        var now = DateTime.UtcNow + clockOffset;
        var names = CultureInfo.InvariantCulture.DateTimeFormat;
        return new ObjectPropertyValue(new Dictionary<string, PropertyValue>
        {
            ["seconds"] = now.Second,
            ["minutes"] = now.Minute,
            ["hours"] = now.Hour,
            ["dayOfWeek"] = names.GetDayName(now.DayOfWeek).ToLowerInvariant(),
            ["dayOfMonth"] = now.Day,
            ["month"] = names.GetMonthName(now.Month).ToLowerInvariant(),
            ["year"] = now.Year % 100,
        });
    }

    private void SetClock(ObjectPropertyValue value)
    {
        PropertyValue Field(string name) => value.TryGetProperty(name, out var field) ? field : throw new ArgumentException($"The date and time lack {name}");

        var time = new DateTime(
            2000 + Field("year").AsInteger(),
            DateTime.ParseExact(Field("month").AsString(), "MMMM", CultureInfo.InvariantCulture).Month,
            Field("dayOfMonth").AsInteger(),
            Field("hours").AsInteger(),
            Field("minutes").AsInteger(),
            Field("seconds").AsInteger(),
            DateTimeKind.Utc);
        clockOffset = time - DateTime.UtcNow;
    }

    /// <summary>
    /// The agent reads torsalia.json; without a readable one it reports a configuration error.
    /// </summary>
    private void StartAgent()
    {
        bool configured;
        lock (gate)
        {
            configured = files.TryGetValue("torsalia.json", out var configuration) && IsJson(configuration);
        }

        (byte Code, string Message)[] steps = configured
            ? [(0x10, "Agent started"), (0x20, "DPS registering"), (0x21, "DPS registered"), (0x31, "IoT hub connecting"), (0x30, "IoT hub connected")]
            : [(0x11, "Agent configuration error: torsalia.json is missing or unreadable")];
        for (var step = 0; step < steps.Length; step++)
        {
            var (code, message) = steps[step];
            After(AgentStepTime * step, () =>
            {
                if (IsAttached)
                {
                    SetProperties(new Dictionary<string, PropertyValue>
                    {
                        ["torsaLiaStatus"] = new ObjectPropertyValue(new Dictionary<string, PropertyValue>
                        {
                            ["statusCode"] = code,
                            ["statusMessage"] = message,
                        }),
                    });
                }
            });
        }
    }

    private static bool IsJson(byte[] content)
    {
        try
        {
            using var _ = JsonDocument.Parse(content);
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private static PropertyValue ToPropertyValue(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.String => value.GetString()!,
        JsonValueKind.Number => value.GetInt32(),
        JsonValueKind.True or JsonValueKind.False => new BooleanPropertyValue(value.GetBoolean()),
        JsonValueKind.Object => new ObjectPropertyValue(value.EnumerateObject().ToDictionary(field => field.Name, field => ToPropertyValue(field.Value))),
        _ => throw new InvalidDataException($"devices.json: unsupported property value {value}"),
    };
}
