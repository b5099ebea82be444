/*
 * Listens on SignalR for a user id and target, passing received strings to the callback; StopAsync
 * ends listening.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

public interface ISignalRListenerService
{
    Task StartAsync( string userId, string target, Action<string> callback, CancellationToken cancellationToken );
    Task StopAsync();
}
