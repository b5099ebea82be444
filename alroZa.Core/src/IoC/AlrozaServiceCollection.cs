/*
 * Wraps a Microsoft.Extensions.DependencyInjection service collection and fills it through
 * explicit Register calls or by scanning the assemblies returned by AssemblyDiscovery. Scanning
 * first adds the mappings declared by assembly-level RegisterGenericType attributes. It then maps
 * each eligible concrete class to its eligible interfaces from the scanned assemblies, taking
 * singleton, scoped or transient lifetime from the class's attributes. Explicit registrations
 * replace an earlier mapping for the same interface unless that interface allows multiple
 * implementations. GetServiceProvider builds the provider from the collection as it stands, so
 * registration must be finished first.
 */
using alroZa.Core.IoC.Exceptions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace alroZa.Core.IoC;

internal class AlrozaServiceCollection : IAlrozaServiceCollection
{
    /// <summary>
    /// Matched by full type name, so the attribute's type need not be referenced here; classes
    /// carrying it are never picked up by scanning.
    /// </summary>
    private const string ApplicationStartupAttributeName = "alroZa.WebApi.IoC.ApplicationStartupAttribute";
    private readonly IServiceCollection _serviceCollection;
    public AlrozaServiceCollection()
        : this(new ServiceCollection())
    {
    }

    public AlrozaServiceCollection(IServiceCollection serviceCollection)
    {
        _serviceCollection = serviceCollection;
    }

    /// <summary>
    /// Registers a transient mapping after dropping an earlier mapping for TFrom when it is a
    /// single-implementation interface, so the latest call wins.
    /// </summary>
    public void Register<TFrom, TTo>()
        where TFrom : class
        where TTo : class, TFrom
    {
        RemoveExistingInterfaceImplementationIfNecessary(typeof(TFrom));

        _serviceCollection.AddTransient<TFrom, TTo>();
    }

    public void Register(Type fromType, Type toType)
    {
        RemoveExistingInterfaceImplementationIfNecessary(fromType);

        _serviceCollection.AddTransient(fromType, toType);
    }

    /// <summary>
    /// Registers a scoped lifetime, giving one instance per dependency injection scope, after
    /// replacing any earlier single-implementation interface mapping.
    /// </summary>
    public void RegisterSingletonInScopeType(Type fromType, Type toType)
    {
        RemoveExistingInterfaceImplementationIfNecessary(fromType);

        _serviceCollection.AddScoped(fromType, toType);
    }

    /// <summary>
    /// The factory receives an AlrozaServiceProvider wrapping the root provider, and because the
    /// lifetime is singleton it runs once, on first resolution.
    /// </summary>
    public void RegisterInstance<T>(Func<IAlrozaServiceProvider, T> instance)
        where T : class
    {
        RemoveExistingInterfaceImplementationIfNecessary(typeof(T));

        _serviceCollection.AddSingleton(sp => instance(new AlrozaServiceProvider(sp)));
    }

    /// <summary>
    /// Registers the given object itself as a singleton that every scope shares.
    /// </summary>
    public void RegisterInstance<T>(T instance)
        where T : class
    {
        RemoveExistingInterfaceImplementationIfNecessary(typeof(T));

        RegisterGlobalSingletonInstance(instance);
    }

    /// <summary>
    /// validateScope goes to BuildServiceProvider; when true, the provider refuses to resolve
    /// scoped services from the root or inject them into singletons. Each call builds a separate
    /// provider, so singletons created from types or factories are not shared between two calls.
    /// </summary>
    public IAlrozaRootServiceProvider GetServiceProvider(bool validateScope = false)
    {
        var serviceProvider = _serviceCollection.BuildServiceProvider(validateScope);

        return new AlrozaRootServiceProvider(serviceProvider);
    }

    /// <summary>
    /// Adds every descriptor to the target, lifetimes and factories included, while keeping entries
    /// the target already has.
    /// </summary>
    public void CopyServiceDescriptorsToServiceCollection(IServiceCollection container)
    {
        foreach (var s in _serviceCollection)
        {
            container.Add(s);
        }
    }

    /// <summary>
    /// Returns one service type per descriptor, so a type appears once per registration and classes
    /// registered as themselves appear too.
    /// </summary>
    public IReadOnlyCollection<Type> GetRegistrations()
    {
        return _serviceCollection.Select(s => s.ServiceType).ToList();
    }

    /// <summary>
    /// Uses the extension overload, which also searches base classes for inheritable attributes.
    /// </summary>
    internal static bool HasCustomAttribute<T>(Type type)
    {
        return type.GetCustomAttributes(typeof(T)).Any();
    }

    /// <summary>
    /// Compares names in the type's own attribute data without creating attribute instances or
    /// searching base classes.
    /// </summary>
    internal static bool HasCustomAttribute(Type type, string fullName)
    {
        return type.CustomAttributes.Any(a => a.AttributeType.FullName == fullName);
    }

    /// <summary>
    /// Runs two passes over the same assemblies: first the mappings declared by RegisterGenericType
    /// attributes, then the interface mappings found by scanning classes.
    /// </summary>
    internal void RegisterAssemblies()
    {
        var assemblies = AssemblyDiscovery.GetIoCAssemblies();

        foreach (var assembly in assemblies)
        {
            foreach (var r in assembly.GetCustomAttributes<RegisterGenericTypeAttribute>())
            {
                DetermineLifetimeAndRegisterInterfaceType(r.FromType, r.ToType);
            }
        }

        // Only interfaces defined in the scanned assemblies are offered for mapping, so interfaces
        // from the framework or other libraries are skipped.
        RegisterTypes(AllClassesFromAssembliesForRegistration(assemblies), x =>
        {
            return FromAllInterfacesInAssemblies(x, assemblies);
        });
    }

    /// <summary>
    /// Applies only to interfaces without RegisterMultipleImplementationsInIoc; for concrete types
    /// and multi-implementation interfaces, registrations accumulate instead.
    /// </summary>
    internal void RemoveExistingInterfaceImplementationIfNecessary(Type intf)
    {
        if (!intf.IsInterface || HasCustomAttribute<RegisterMultipleImplementationsInIocAttribute>(intf))
        {
            return;
        }

        // Removes at most one descriptor; if several exist for the interface, the rest stay and
        // the provider resolves the last one added.
        var s = _serviceCollection.FirstOrDefault(x => x.ServiceType == intf);
        if (s != null)
        {
            _serviceCollection.Remove(s);
        }
    }

    /// <summary>
    /// TryAdd leaves any existing registration of the class untouched, so the class keeps the
    /// lifetime it was first registered with.
    /// </summary>
    internal void DetermineLifetimeAndTryRegisterType(Type type)
    {
        ServiceLifetime lifeType = DetermineLifeType(type);
        switch (lifeType)
        {
            case ServiceLifetime.Singleton:
                _serviceCollection.TryAddSingleton(type);
                break;
            case ServiceLifetime.Scoped:
                _serviceCollection.TryAddScoped(type);
                break;
            case ServiceLifetime.Transient:
                _serviceCollection.TryAddTransient(type);
                break;
        }
    }

    /// <summary>
    /// Registers the class as itself, then maps the interface to it. For non-generic singleton or
    /// scoped classes the interface goes through a factory that returns the class's own
    /// registration, so resolving IFoo and Foo for a singleton Foo : IFoo yields the same object.
    /// Generic types take the direct mapping instead, which open generics need because factories
    /// cannot be registered for them, and then the interface and the class resolve to separate
    /// instances.
    /// </summary>
    internal void DetermineLifetimeAndRegisterInterfaceType(Type fromType, Type toType)
    {
        ServiceLifetime lifeTime = DetermineLifeType(toType);
        switch (lifeTime)
        {
            case ServiceLifetime.Singleton:
                if (toType.IsGenericType)
                {
                    _serviceCollection.TryAddSingleton(toType);
                    _serviceCollection.AddSingleton(fromType, toType);
                }
                else
                {
                    _serviceCollection.TryAddSingleton(toType);
                    _serviceCollection.AddSingleton(fromType, sp => sp.GetRequiredService(toType));
                }
                break;
            case ServiceLifetime.Scoped:
                if (toType.IsGenericType)
                {
                    _serviceCollection.TryAddScoped(toType);
                    _serviceCollection.AddScoped(fromType, toType);
                }
                else
                {
                    _serviceCollection.TryAddScoped(toType);
                    _serviceCollection.AddScoped(fromType, sp => sp.GetRequiredService(toType));
                }
                break;
            // A transient needs no shared instance, so the interface maps straight to the class.
            case ServiceLifetime.Transient:
                _serviceCollection.TryAddTransient(toType);
                _serviceCollection.AddTransient(fromType, toType);
                break;
        }
    }

    /// <summary>
    /// Non-class types default to transient. The scoped attribute is checked first, so a class
    /// carrying both lifetime attributes is scoped.
    /// </summary>
    private static ServiceLifetime DetermineLifeType(Type type)
    {
        if (!type.IsClass)
        {
            return ServiceLifetime.Transient;
        }

        if (IsSingletonInScope(type))
        {
            return ServiceLifetime.Scoped;
        }

        if (IsGlobalSingleton(type))
        {
            return ServiceLifetime.Singleton;
        }

        return ServiceLifetime.Transient;
    }

    /// <summary>
    /// Lazily yields the interfaces implType implements, inherited ones included, that are declared
    /// in a scanned assembly and pass the shared eligibility checks.
    /// </summary>
    private static IEnumerable<Type> FromAllInterfacesInAssemblies(Type implType, Assembly[] assemblies)
    {
        foreach (var t in implType.GetInterfaces())
        {
            if (!assemblies.Contains(t.Assembly))
            {
                continue;
            }

            if (!IsInterfaceEligibleForRegistration(t))
            {
                continue;
            }

            yield return t;
        }
    }

    /// <summary>
    /// GetTypes also returns non-public and nested types, so internal classes are scanned too; it
    /// throws ReflectionTypeLoadException if any type in an assembly fails to load.
    /// </summary>
    private static IEnumerable<Type> AllClassesFromAssembliesForRegistration(params Assembly[] assemblies)
    {
        foreach (var a in assemblies)
        {
            foreach (var t in a.GetTypes().Where(IsClassEligibleForRegistration))
            {
                yield return t;
            }
        }
    }

    /// <summary>
    /// Shared filter for classes and interfaces that rejects types opting out by attribute, types
    /// marked with the startup attribute name, and compiler-generated types.
    /// </summary>
    private static bool IsTypeEligibleForRegistration(Type type)
    {
        if (HasCustomAttribute<DoNotRegisterInIocAttribute>(type))
        {
            return false;
        }

        if (HasCustomAttribute(type, ApplicationStartupAttributeName))
        {
            return false;
        }

        if (type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
        {
            return false;
        }

        if (type.FullName?.Contains("<", StringComparison.Ordinal) == true)
        {
            // Exclude iterator/lambda/local functions/state machine closures generated by the compiler, as this can break registration
            return false;
        }

        return true;
    }

    private static bool IsSingletonInScope(Type type)
    {
        return HasCustomAttribute<RegisterAsSingletonInScopeAttribute>(type);
    }

    private static bool IsGlobalSingleton(Type type)
    {
        return HasCustomAttribute<RegisterAsGlobalSingletonAttribute>(type);
    }

    private static bool IsInterfaceEligibleForRegistration(Type type)
    {
        if (!IsTypeEligibleForRegistration(type))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only concrete classes that the container can construct qualify; each check below rejects one
    /// kind of type.
    /// </summary>
    private static bool IsClassEligibleForRegistration(Type type)
    {
        if (!type.IsClass)
        {
            return false;
        }

        if (type.IsAbstract && type.IsSealed) //IsStatic flag
        {
            return false;
        }

        if (type.IsAbstract)
        {
            return false;
        }

        // A class with only non-public constructors is skipped, because the container builds
        // services through public constructors.
        if (!HasPublicInstanceConstructor(type))
        {
            return false;
        }

        if (!IsTypeEligibleForRegistration(type))
        {
            return false;
        }

        // Attributes, exceptions and delegates are concrete classes with public constructors, so
        // they must be excluded explicitly.
        if (typeof(Attribute).IsAssignableFrom(type))
        {
            return false;
        }

        if (typeof(Exception).IsAssignableFrom(type))
        {
            return false;
        }

        if (typeof(Delegate).IsAssignableFrom(type))
        {
            return false;
        }

        if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
        {
            return false;
        }

        return true;
    }

    private static bool HasPublicInstanceConstructor(Type type)
    {
        return type.GetConstructors(BindingFlags.Instance | BindingFlags.Public).Any();
    }

    private void RegisterGlobalSingletonInstance<T>(T instance)
        where T : class
    {
        RemoveExistingInterfaceImplementationIfNecessary(typeof(T));

        _serviceCollection.AddSingleton(instance);
    }

    /// <summary>
    /// typesAlreadyRegistered collects the interfaces mapped by earlier classes in this pass. If
    /// classes A and B both implement IService, A maps IService and B then throws
    /// NotSupportedException naming both.
    /// </summary>
    private void RegisterTypes(IEnumerable<Type> types, Func<Type, IEnumerable<Type>> getFromTypes)
    {
        var typesAlreadyRegistered = new HashSet<Type>();
        foreach (var t in types)
        {
            // A null result from getFromTypes counts as no interfaces.
            var allInterfaces = (getFromTypes(t) ?? Array.Empty<Type>()).ToArray();

            // Interfaces marked RegisterMultipleImplementationsInIoc skip this check, so several
            // classes can each add a mapping, and ResolveAll returns all of them.
            foreach (var intf in allInterfaces.Where(x => !HasCustomAttribute<RegisterMultipleImplementationsInIocAttribute>(x)))
            {
                if (typesAlreadyRegistered.Contains(intf))
                {
                    // Looks up the first descriptor for the interface only to describe its current
                    // mapping in the message.
                    var registeredType = _serviceCollection.FirstOrDefault(x => x.ServiceType == intf);
                    throw new NotSupportedException($"Duplicate type mapping: interface:{intf.Name}, fromType:{t.Name}({t.Assembly.FullName}), currently mapped to type: {registeredType?.ImplementationType?.Name}({registeredType?.ImplementationType?.Assembly.FullName})");
                }
            }

            // Open generic definitions get no interface mappings here, only the self-registration
            // below; their interface mappings come only from RegisterGenericType attributes.
            if (allInterfaces.Any() && !t.IsGenericTypeDefinition)
            {
                // IDisposable and IAsyncDisposable are never mapped, so disposable classes are not
                // resolvable as those interfaces.
                foreach (var intf in allInterfaces.Where(x => x != typeof(IDisposable) && x != typeof(IAsyncDisposable)))
                {
                    DetermineLifetimeAndRegisterInterfaceType(intf, t);
                    typesAlreadyRegistered.Add(intf);
                }
            }

            // Every scanned class is also registered as itself, even one with no eligible
            // interfaces.
            DetermineLifetimeAndTryRegisterType(t);
        }
    }
}
