using alroZa.Core.Settings.Configuration;
using Microsoft.Extensions.Configuration;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions
{
    /// <summary>
    /// Defines a configuration extender that provides the ability to add an environment variables configuration source.
    /// </summary>
    public class DebugConsoleConfigurationExtender : IConfigurationExtender
    {
        /// <summary>
        /// Extends the configuration pipeline with the environment variables carrying the show console prefix.
        /// </summary>
        /// <param name="builder">The configuration builder to use.</param>
        public void ExtendConfiguration(Microsoft.Extensions.Configuration.IConfigurationBuilder builder)
        {
            // Only environment variables starting with this prefix are added, and the prefix is
            // stripped from their keys.
            builder.AddEnvironmentVariables("TorsaLia.ProvisioningApp.ShowConsole");
        }
    }
}
