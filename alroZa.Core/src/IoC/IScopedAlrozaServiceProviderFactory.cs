/*
 * Creates a new disposable dependency injection scope on each call.
 */
namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
internal interface IScopedAlrozaServiceProviderFactory
{
    IAlrozaServiceScope CreateServiceScope();
}
