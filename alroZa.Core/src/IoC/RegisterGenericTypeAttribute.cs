/*
 * Repeatable assembly-level mapping from one type to another; RegisterAssemblies reads it and
 * takes the lifetime from the target type's attributes.
 */
namespace alroZa.Core.IoC;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public sealed class RegisterGenericTypeAttribute : Attribute
{
    public RegisterGenericTypeAttribute(Type fromType, Type toType)
    {
        FromType = fromType;
        ToType = toType;
    }

    public Type FromType { get; private set; }

    public Type ToType { get; private set; }
}
