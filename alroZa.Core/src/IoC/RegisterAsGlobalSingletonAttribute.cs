using alroZa.Core.IoC.Exceptions;

namespace alroZa.Core.IoC;

/// <summary>
/// Register an instance of the type in a global singleton scope.
/// This is the same as registering the instance using "RegisterInstance"
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class RegisterAsGlobalSingletonAttribute : Attribute
{
    /// <summary>
    /// Marked classes get one instance for the provider's whole lifetime, shared across all their
    /// interfaces.
    /// </summary>
    public RegisterAsGlobalSingletonAttribute()
    {
    }
}
