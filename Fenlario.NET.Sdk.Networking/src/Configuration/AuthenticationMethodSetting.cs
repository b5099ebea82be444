/*
 * Exposes one network interface's authentication method as a network setting carried over a GNP
 * channel. Read sends ReadI8021xAuthenticationMode with the interface as parameter and takes the
 * method from the first reply. Update wraps interface and value in a DTO and completes on the
 * first item the write emits. Delete is an Update to None.
 */
namespace Fenlario.NET.Sdk.Networking.Configuration;

using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using GNP.Types;
using Gnp;

internal class AuthenticationMethodSetting(NetworkInterface networkInterface, IGnpChannel gnpChannel) : INetworkSetting<NetworkAuthenticationMethod>
{
    private readonly NetworkInterface networkInterface = networkInterface;
    private readonly IGnpChannel gnpChannel = gnpChannel;

    public Task Delete() => Update(NetworkAuthenticationMethod.None);

    public Task<NetworkAuthenticationMethod> Read()
        => gnpChannel.ReadWithParams(NetworkingCommands.ReadI8021xAuthenticationMode, networkInterface)
            .Select(authMode => authMode.AuthenticationMethod)
            .FirstAsync().ToTask();

    public Task Update(NetworkAuthenticationMethod value)
    {
        var valueDto = new AuthenticationModeDto(networkInterface, value);
        return gnpChannel.Write(NetworkingCommands.WriteI8021xAuthenticationMode, valueDto)
            .FirstAsync().ToTask();
    }
}
