/*
 * Interface marker that lets several classes register for the interface without a
 * duplicate-mapping error.
 */
namespace alroZa.Core.IoC;

[AttributeUsage(AttributeTargets.Interface)]
public sealed class RegisterMultipleImplementationsInIocAttribute : Attribute
{
    public RegisterMultipleImplementationsInIocAttribute()
    {

    }
}
