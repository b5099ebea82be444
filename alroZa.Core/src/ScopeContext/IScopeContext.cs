/*
 * Property store keyed by name, taking string or DateTime values; TryGetProperty returns false
 * when the name is absent, and MaybeNullWhen(false) tells nullable analysis the out value may then
 * be null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace alroZa.Core.ScopeContext
{
    public interface IScopeContext
    {
        void SetProperty(string propertyName, string propertyValue);

        void SetProperty(string propertyName, System.DateTime propertyValue);

        bool TryGetProperty(string propertyName, [MaybeNullWhen(false)] out IScopeContextProperty contextProperty);

        IEnumerable<IScopeContextProperty> GetProperties();
    }

    public interface IScopeContextProperty
    {
        string PropertyName { get; }

        string PropertyValue { get; }

        System.DateTime? PropertyValueAsDateTime { get; }
    }
}
