/*
 * Supplies an ILog logger through a single GetLogger call.
 */
namespace alroZa.Core.Logging;

internal interface IGlobalLogger
{
    ILog GetLogger();
}
