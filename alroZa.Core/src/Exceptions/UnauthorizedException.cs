/*
 * Entity exception with the fixed message "Unauthorized" and a null entity id.
 */
namespace alroZa.Core.Exceptions;

public class UnauthorizedException : AlrozaEntityException
{
    internal UnauthorizedException(Exception? innerException) : base(null!, "Unauthorized", innerException!)
    {
    }
}
