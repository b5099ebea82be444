/*
 * Marker attribute with no data, allowed only on properties.
 */
namespace alroZa.Core.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IdentifierAttribute : Attribute
    {
        public IdentifierAttribute()
        {
        }
    }
}
