using alroZa.Core.IoC;
using alroZa.ShellHost;
using Xunit;

namespace ProvisioningApp.Tests.Core;

public interface IGlobalThing;
[RegisterAsGlobalSingleton] public class GlobalThing : IGlobalThing;
public interface IScopedThing;
[RegisterAsSingletonInScope] public class ScopedThing : IScopedThing;
[RegisterMultipleImplementationsInIoc] public interface IPlugin;
public class FirstPlugin : IPlugin;
public class SecondPlugin : IPlugin;
public interface IHiddenThing;
[DoNotRegisterInIoc] public class HiddenThing : IHiddenThing;

public class IoCTests
{
    [Fact]
    public async Task Lifetimes_follow_the_attributes()
    {
        using var host = TestHost.Build();
        var provider = host.Get<IAlrozaServiceProvider>();
        Assert.Same(provider.Resolve<IGlobalThing>(), provider.Resolve<IGlobalThing>());
        Assert.Equal(new[] { typeof(FirstPlugin), typeof(SecondPlugin) }, provider.ResolveAll<IPlugin>().Select(p => p.GetType()).OrderBy(t => t.Name));
        Assert.Throws<InvalidOperationException>(() => provider.Resolve<IHiddenThing>());

        var executor = host.Get<IAlrozaActionExecutor>();
        async Task<(IScopedThing, IScopedThing)> InScope() =>
            await executor.ExecuteActionInSubContainerAsync<IAlrozaServiceProvider, (IScopedThing, IScopedThing)>(
                p => Task.FromResult((p.Resolve<IScopedThing>(), p.Resolve<IScopedThing>())), CancellationToken.None);
        var (first, again) = await InScope();
        var (other, _) = await InScope();
        Assert.Same(first, again);
        Assert.NotSame(first, other);
    }
}
