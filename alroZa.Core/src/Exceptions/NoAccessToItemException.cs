/*
 * Entity exception whose message names the id of the item that cannot be accessed.
 */
namespace alroZa.Core.Exceptions;

public class NoAccessToItemException : AlrozaEntityException
{
    internal NoAccessToItemException(string entityId, Exception innerException)
        : base(entityId, $"No access to item with Id: {entityId}", innerException)
    {
    }
}
