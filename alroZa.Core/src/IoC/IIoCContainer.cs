/*
 * Calls for mapping types, scoped types and instances. In AlrozaServiceCollection, each of them
 * replaces an earlier mapping for the same single-implementation interface.
 */
namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
public interface IIoCContainer
{
    void Register<TFrom, TTo>()
        where TFrom : class
        where TTo : class, TFrom;

    void Register(Type fromType, Type toType);

    void RegisterSingletonInScopeType(Type fromType, Type toType);

    void RegisterInstance<T>(T instance)
        where T : class;

    void RegisterInstance<T>(Func<IAlrozaServiceProvider, T> instance)
        where T : class;
}
