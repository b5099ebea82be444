/*
 * Base exception that pairs a message and inner exception with the id of the affected entity.
 */
namespace alroZa.Core.Exceptions;

public abstract class AlrozaEntityException : Exception
{
    protected internal AlrozaEntityException(string entityId, string message, Exception innerException) : base(message, innerException)
    {
        this.EntityId = entityId;
    }

    public string EntityId { get; }
}
