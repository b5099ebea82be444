/*
 * Exception carrying only a message supplied by the caller.
 */
namespace alroZa.Core.IoC.Exceptions;

public class GlobalSinglonReferencesSingletonInScopeException : Exception
{
    public GlobalSinglonReferencesSingletonInScopeException(string msg) : base(msg)
    {
    }
}
