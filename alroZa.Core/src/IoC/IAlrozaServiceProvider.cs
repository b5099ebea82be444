/*
 * Resolves services by type; assembly scanning never maps classes to this interface.
 */
namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
public interface IAlrozaServiceProvider
{
    object Resolve(Type type);

    T Resolve<T>();

    IEnumerable<T> ResolveAll<T>();
}
