using alroZa.Core.IoC;
using alroZa.Core.Settings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation
{
    /// <summary>
    /// Activation handler that opens a console window when the show console setting is enabled
    /// </summary>
    [RegisterAsGlobalSingleton]
    internal class DebugConsoleActivationHandler : IActivationHandler
    {
        private readonly INativeMethodsAdapter _nativeMethodsAdapter;
        private readonly ISettings _settings;

        /// <summary>
        /// Constructor
        /// </summary>
        public DebugConsoleActivationHandler(ISettings settings, INativeMethodsAdapter nativeMethodsAdapter)
        {
            _settings = settings;
            _nativeMethodsAdapter = nativeMethodsAdapter;
        }

        /// <summary>
        /// Check if the show console setting is enabled
        /// </summary>
        public bool CanHandle()
        {
            // A missing setting counts as false, so the console opens only when the setting is
            // explicitly enabled.
            return _settings.GetOptionalBoolSetting("TorsaLia.ProvisioningApp.ShowConsole", false);
        }

        /// <summary>
        /// Show the console window
        /// </summary>
        public async Task HandleAsync()
        {
            // Completes synchronously. Awaiting an already finished task keeps the async signature
            // without yielding.
            _nativeMethodsAdapter.ShowConsole();
            await Task.CompletedTask;
        }
    }
}
