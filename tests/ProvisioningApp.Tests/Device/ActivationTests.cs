using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation;
using ProvisioningApp.Tests.Library;
using Xunit;

namespace ProvisioningApp.Tests.Device;

public class ActivationTests(BackendFixture backend) : DeviceTestsBase(backend)
{
    /// <summary>
    /// Under the test runner several processes carry the test host's name ("dotnet"), as a second
    /// running copy of the program would.
    /// </summary>
    [Theory]
    [InlineData(null, false)]
    [InlineData("true", true)]
    public async Task A_second_running_copy_is_refused_unless_the_check_is_skipped(string? skipCheck, bool singleInstance)
    {
        await Start(("TorsaLia.ProvisioningApp.SkipSingleInstanceCheck", skipCheck));
        State.AppState.SingleInstance = true;

        foreach (var handler in Get<IEnumerable<IActivationHandler>>().Where(handler => handler.CanHandle()))
        {
            await handler.HandleAsync();
        }

        Assert.Equal(singleInstance, State.AppState.SingleInstance);
    }
}
