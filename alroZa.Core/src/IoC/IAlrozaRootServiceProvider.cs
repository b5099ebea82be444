/*
 * Root provider that can also open new dependency injection scopes.
 */
namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
internal interface IAlrozaRootServiceProvider : IAlrozaServiceProvider
{
    IAlrozaServiceScope CreateServiceScope();
}
