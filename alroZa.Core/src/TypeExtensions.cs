/*
 * Returns the type's own attribute of type T, skipping inherited ones.
 */
using System;
using System.Linq;

namespace alroZa.Core;

public static class TypeExtensions
{
    public static T? GetCustomAttribute<T>(this Type type)
    {
        ArgumentNullException.ThrowIfNull(type, nameof(type));

        // Throws when several match; none gives default.
        return type.GetCustomAttributes(typeof(T), inherit: false).OfType<T>().SingleOrDefault();
    }
}
