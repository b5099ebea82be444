namespace alroZa.Core.IoC;

/// <summary>
/// Register an instance of the type in a singleton scope.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class RegisterAsSingletonInScopeAttribute : Attribute
{
    /// <summary>
    /// Marked classes get one instance per service scope.
    /// </summary>
    public RegisterAsSingletonInScopeAttribute()
    {
    }
}
