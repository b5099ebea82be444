/*
 * Public way to build the entity exceptions, whose constructors are internal. Each method passes
 * its arguments through unchanged and returns the exception rather than throwing it, so callers
 * write throw ExceptionFactory.NotFound(id).
 */
namespace alroZa.Core.Exceptions;

public static class ExceptionFactory
{
    /// <summary>
    /// innerException defaults to null and is passed on as the exception's inner exception.
    /// </summary>
    public static NotFoundException NotFound(string id, Exception? innerException = null)
    {
        return new NotFoundException(id, innerException);
    }

    public static CannotUpdateOldItemException CannotUpdateOldItem(string id, Exception? innerException = null)
    {
        return new CannotUpdateOldItemException(id, innerException);
    }

    public static NoAccessToItemException NoAccessToItem(string id, Exception? innerException = null)
    {
        return new NoAccessToItemException(id, innerException);
    }

    /// <summary>
    /// NoAccess and Unauthorized take no id, so the resulting EntityId is null.
    /// </summary>
    public static NoAccessException NoAccess(Exception? innerException = null)
    {
        return new NoAccessException(innerException);
    }

    public static UnauthorizedException Unauthorized(Exception? innerException = null)
    {
        return new UnauthorizedException(innerException);
    }

    public static ItemAlreadyExistsException ItemAlreadyExists(string id, Exception? innerException = null)
    {
        return new ItemAlreadyExistsException(id, innerException);
    }

    public static BadRequestException BadRequest(string message, Exception? innerException = null)
    {
        return new BadRequestException(message, innerException);
    }
}
