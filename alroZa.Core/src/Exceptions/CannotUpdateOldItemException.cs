/*
 * Entity exception whose message names the id of the item that could not be updated.
 */
namespace alroZa.Core.Exceptions;

public class CannotUpdateOldItemException : AlrozaEntityException
{
    internal CannotUpdateOldItemException(string entityId, Exception innerException)
        : base(entityId, $"Could not update old item with Id: {entityId}", innerException)
    {
    }
}
