/*
 * Builds IConfiguration by letting every registered extender add its sources to a fresh builder.
 * GetConfiguration builds once and caches the result in a shared global singleton, so each factory
 * instance returns the same object. GetExtendedConfiguration builds a new, uncached configuration
 * each call from a given base plus the same extenders.
 */
using alroZa.Core.IoC;
using Microsoft.Extensions.Configuration;

namespace alroZa.Core.Settings.Configuration;

internal class ConfigurationFactory : IConfigurationFactory
{
    private readonly ConfigurationFactoryGlobalSingleton _globalSingleton;
    private readonly IEnumerable<IConfigurationExtender> _configurationExtenders;

    public ConfigurationFactory(IEnumerable<IConfigurationExtender> configurationExtenders,
                                ConfigurationFactoryGlobalSingleton globalSingleton)
    {
        _configurationExtenders = configurationExtenders;
        _globalSingleton = globalSingleton;
    }

    public IConfiguration GetConfiguration()
    {
        // The lock lives on the shared singleton, so concurrent callers from different factory
        // instances cannot build the configuration twice.
        lock (_globalSingleton.LockObject)
        {
            if (_globalSingleton.Configuration is null)
            {
                var builder = new ConfigurationBuilder();
                // Extenders run in enumeration order; in Microsoft.Extensions.Configuration a
                // source added later overrides earlier ones for the same key.
                foreach (var extender in _configurationExtenders)
                {
                    extender.ExtendConfiguration(builder);
                }

                _globalSingleton.Configuration = builder.Build();
            }

            return _globalSingleton.Configuration;
        }
    }

    public IConfiguration GetExtendedConfiguration(IConfiguration initialConfiguration)
    {
        var builder = new ConfigurationBuilder();
        // The initial configuration goes in first, so extender sources added after it win on
        // conflicting keys.
        builder.AddConfiguration(initialConfiguration);

        foreach (var extender in _configurationExtenders)
        {
            extender.ExtendConfiguration(builder);
        }

        return builder.Build();
    }

    [RegisterAsGlobalSingleton]
    internal class ConfigurationFactoryGlobalSingleton
    {
        public IConfiguration? Configuration { get; set; }

        public object LockObject { get; } = new();
    }
}
