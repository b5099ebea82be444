/*
 * Entity exception with the fixed message "No access" and a null entity id.
 */
namespace alroZa.Core.Exceptions;

public class NoAccessException : AlrozaEntityException
{
    internal NoAccessException(Exception? innerException) : base(null!, "No access", innerException!)
    {
    }
}
