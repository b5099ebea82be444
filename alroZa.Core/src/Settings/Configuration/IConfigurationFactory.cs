/*
 * Produces an IConfiguration, either fresh or by extending one the caller already holds.
 */
using Microsoft.Extensions.Configuration;

namespace alroZa.Core.Settings.Configuration
{
    public interface IConfigurationFactory
    {
        IConfiguration GetConfiguration();

        IConfiguration GetExtendedConfiguration(IConfiguration initialConfiguration);
    }
}
