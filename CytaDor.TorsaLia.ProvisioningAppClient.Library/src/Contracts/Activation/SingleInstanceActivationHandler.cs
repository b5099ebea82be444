using alroZa.Core.IoC;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation
{

    /// <summary>
    /// Activation handler that marks the application as not being the single instance when another process
    /// with the same name is running, unless the single instance check is skipped in the settings
    /// </summary>
    [RegisterAsGlobalSingleton]
    public class SingleInstanceActivationHandler : IActivationHandler
    {
        private readonly IAppState _appState;
        private readonly IProcessAdapter _processAdapter;
        private readonly Settings.IProvisioningAppClientSettings _settings;

        public SingleInstanceActivationHandler(Settings.IProvisioningAppClientSettings provisioningAppClientSettings, IAppState appState, IProcessAdapter processAdapter)
        {
            _settings = provisioningAppClientSettings;
            _appState = appState;
            _processAdapter = processAdapter;
        }

        public bool CanHandle()
        {
            // When skipped, no process lookup happens and HandleAsync never runs, so
            // SingleInstance is left as it was.
            if (_settings.SkipSingleInstanceCheck)
            {
                return false;
            }

            var currentProcess = _processAdapter.GetCurrentProcess();
            var processes = _processAdapter.GetProcessesByName(currentProcess.ProcessName);

            // The current process is always in the list, so two running copies give a length of 2
            // and trigger the handler.
            return processes.Length > 1;
        }

        public async Task HandleAsync()
        {
            // This handler only ever clears the flag. It never sets it back to true.
            _appState.SingleInstance = false;
            await Task.CompletedTask;
        }
    }
}
