/*
 * Marks classes or interfaces that assembly scanning must skip.
 */
namespace alroZa.Core.IoC;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
public class DoNotRegisterInIocAttribute : Attribute
{
    public DoNotRegisterInIocAttribute()
    {
    }
}
