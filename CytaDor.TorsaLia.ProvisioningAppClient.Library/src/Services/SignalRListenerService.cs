/*
 * Opens one SignalR hub connection, reached through a URL and a per-user token from
 * IProvisioningAppService. It forwards every string message on a chosen target to a callback.
 * Because it is a global singleton, there is at most one live hub: each StartAsync stops the
 * previous one before building a new one. StopAsync releases the handler and the connection, and
 * leaves the service ready for another start.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using Microsoft.AspNetCore.SignalR.Client;

#nullable disable
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services
{
    [RegisterAsGlobalSingleton]
    public class SignalRListenerService : ISignalRListenerService
    {
        private readonly IProvisioningAppService _provisioningAppService;
        private HubConnection _hub;
        private IDisposable _hubOnConnection;

        public SignalRListenerService(IProvisioningAppService provisioningAppService)
        {
            _provisioningAppService = provisioningAppService;
        }

        public async Task StartAsync(string userId, string target, Action<string> callback, CancellationToken cancellationToken)
        {
            // Cancellation is checked only here and passed to the hub start; the URL and token
            // requests below do not receive it.
            cancellationToken.ThrowIfCancellationRequested();

            var url = await _provisioningAppService.GetSignalRUrl();
            var token = await _provisioningAppService.GetSignalRToken(userId);

            // URL and token are fetched first, so if either request throws, an existing connection
            // stays untouched.
            if (_hub != default)
            {
                await StopAsync();
            }

            _hub = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(url, options =>
                {
                    // The token is captured once, so automatic reconnects reuse the same value and
                    // do not fetch a new one.
                    options.AccessTokenProvider = () => Task.FromResult(token);
                })
                .Build();

            // The handler is attached before the connection starts, so messages that arrive right
            // after start reach the callback.
            _hubOnConnection = _hub.On(target, callback);

            await _hub.StartAsync(cancellationToken);
        }

        public async Task StopAsync()
        {
            if (_hub != default)
            {
                _hubOnConnection?.Dispose();
                await _hub.StopAsync();
                await _hub.DisposeAsync();
                // Resetting to default lets StartAsync and StopAsync both treat the service as
                // idle.
                _hub = default;
                _hubOnConnection = default;
            }
        }
    }
}
