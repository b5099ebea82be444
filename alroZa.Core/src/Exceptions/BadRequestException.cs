/*
 * Entity exception with a caller-supplied message and a null entity id.
 */
namespace alroZa.Core.Exceptions;

public class BadRequestException : AlrozaEntityException
{
    internal BadRequestException(string message, Exception innerException)
        : base(null, message, innerException)
    {
    }
}
