/*
 * Entity exception that also carries a message template and the string values to fill it, exposed
 * read-only to callers.
 */
using System.Collections.ObjectModel;

namespace alroZa.Core.Exceptions;

public class AlrozaExtendedEntityException : AlrozaEntityException
{
    public AlrozaExtendedEntityException(string entityId, string message, Exception innerException, string messageErrorTemplate, params string[] errorMessagePropertyValues) : base(entityId, message, innerException)
    {
        this.MessageErrorTemplate = messageErrorTemplate;
        // ReadOnlyCollection wraps the params array rather than copying it, and a null array
        // throws ArgumentNullException here.
        this.ErrorMessagePropertyValues = new ReadOnlyCollection<string>(errorMessagePropertyValues);
    }

    public string MessageErrorTemplate { get; }

    public ReadOnlyCollection<string> ErrorMessagePropertyValues { get; }
}
