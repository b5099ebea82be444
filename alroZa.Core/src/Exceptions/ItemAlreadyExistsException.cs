/*
 * Entity exception whose message says that an item with the given id already exists.
 */
namespace alroZa.Core.Exceptions;

public class ItemAlreadyExistsException : AlrozaEntityException
{
    internal ItemAlreadyExistsException(string entityId, Exception innerException)
        : base(entityId, $"Item with Id: {entityId} already exists", innerException)
    {
    }
}
