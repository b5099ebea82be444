/*
 * Entity exception whose message names the id of an entity that could not be found.
 */
namespace alroZa.Core.Exceptions;

public class NotFoundException : AlrozaEntityException
{
    internal NotFoundException(string entityId, Exception innerException)
        : base(entityId, $"Could not find entity with Id: {entityId}", innerException)
    {
    }
}
