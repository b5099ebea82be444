/*
 * Assembly-level marker with no data, applied here to this assembly itself.
 */
[assembly: alroZa.Core.IoC.RegisterAssemblyInIoC]

namespace alroZa.Core.IoC;

[AttributeUsage(AttributeTargets.Assembly)]
public sealed class RegisterAssemblyInIoCAttribute : Attribute
{
    public RegisterAssemblyInIoCAttribute()
    {
    }
}
