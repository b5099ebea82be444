// Stand-in for the device SDK core, which is not served: named device properties, read one by one
// and written in transactions, on the simulated device.
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Properties;

public class PropertyModule
{
    public PropertyModule(IApi api)
    {
    }

    public Task<IPropertyFactory> CreatePropertyFactory() => Task.FromResult<IPropertyFactory>(new PropertyFactory());
}

public interface IPropertyFactory
{
    /// <summary>
    /// The properties among the keys that the device has.
    /// </summary>
    Task<IReadOnlyDictionary<string, IProperty>> CreateProperties(IDevice device, string[] keys);
}

public interface IProperty
{
    string Name { get; }

    Task<PropertyValue> Get();

    /// <summary>
    /// Each value the property is set to from now on, by the host or by the device itself.
    /// </summary>
    IObservable<PropertyValue> Changes { get; }
}

public interface IPropertyTransaction
{
    void Set(string key, PropertyValue value);

    /// <summary>
    /// Writes every value set, all or none.
    /// </summary>
    Task Commit();
}

public static class PropertyExtensions
{
    public static IPropertyTransaction StartTransaction(this IReadOnlyDictionary<string, IProperty> properties)
        => new PropertyTransaction(properties);
}

public abstract class PropertyValue
{
    public static implicit operator PropertyValue(string value) => new StringPropertyValue(value);

    public static implicit operator PropertyValue(int value) => new IntegerPropertyValue(value);

    public virtual string AsString() => throw new InvalidCastException($"A {GetType().Name} holds no string");

    public virtual int AsInteger() => throw new InvalidCastException($"A {GetType().Name} holds no integer");
}

public sealed class BooleanPropertyValue(bool value) : PropertyValue
{
    public bool Value { get; } = value;

    public override string ToString() => Value ? "true" : "false";
}

public sealed class ObjectPropertyValue(Dictionary<string, PropertyValue> properties) : PropertyValue
{
    public bool TryGetProperty(string name, [MaybeNullWhen(false)] out PropertyValue value) => properties.TryGetValue(name, out value);

    public override string ToString() => "{" + string.Join(", ", properties.Select(property => $"{property.Key}: {property.Value}")) + "}";
}

internal sealed class StringPropertyValue(string value) : PropertyValue
{
    public override string AsString() => value;

    public override string ToString() => value;
}

internal sealed class IntegerPropertyValue(int value) : PropertyValue
{
    public override int AsInteger() => value;

    public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
}

internal sealed class PropertyFactory : IPropertyFactory
{
    public Task<IReadOnlyDictionary<string, IProperty>> CreateProperties(IDevice device, string[] keys)
    {
        var simulatedDevice = (SimulatedDevice)device;
        IReadOnlyDictionary<string, IProperty> properties = keys
            .Where(simulatedDevice.HasProperty)
            .ToDictionary(key => key, key => (IProperty)new Property(simulatedDevice, key));
        return Task.FromResult(properties);
    }
}

internal sealed class Property(SimulatedDevice device, string name) : IProperty
{
    public SimulatedDevice Device { get; } = device;

    public string Name { get; } = name;

    public Task<PropertyValue> Get() => Task.FromResult(Device.GetProperty(Name));

    public IObservable<PropertyValue> Changes => Device.PropertyChanges.Where(change => change.Name == Name).Select(change => change.Value);
}

internal sealed class PropertyTransaction(IReadOnlyDictionary<string, IProperty> properties) : IPropertyTransaction
{
    private readonly Dictionary<string, PropertyValue> values = new();

    public void Set(string key, PropertyValue value)
    {
        if (!properties.ContainsKey(key))
        {
            throw new KeyNotFoundException($"The transaction has no property {key}");
        }

        values[key] = value;
    }

    public Task Commit()
    {
        if (values.Count > 0)
        {
            ((Property)properties[values.Keys.First()]).Device.SetProperties(values);
        }

        return Task.CompletedTask;
    }
}
