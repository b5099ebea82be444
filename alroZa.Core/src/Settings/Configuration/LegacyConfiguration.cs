/*
 * Feeds process environment variables and app.config appSettings into Microsoft configuration as
 * one source. Environment variables load first, and an appSettings key is added only if no
 * variable already holds that name.
 */
using System.Configuration;
using alroZa.Core.IoC;
using Microsoft.Extensions.Configuration;

namespace alroZa.Core.Settings.Configuration;

[DoNotRegisterInIoc]
public class LegacyConfiguration : ConfigurationProvider, IConfigurationSource
{
    public override void Load()
    {
        // loading environment variables
        foreach (var key in Environment.GetEnvironmentVariables().Keys.OfType<string>())
        {
            Data.Add(key, Environment.GetEnvironmentVariable(key));
        }

        // loading settings from app.config
        foreach (var key in System.Configuration.ConfigurationManager.AppSettings.AllKeys)
        {
            // This check gives environment variables precedence over app.config, and null keys are
            // skipped.
            if (key is not null && !Data.ContainsKey(key))
            {
                Data.Add(key, System.Configuration.ConfigurationManager.AppSettings[key]);
            }
        }
    }

    /// <inheritdoc />
    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        // The same object serves as both source and provider, so building it always returns this
        // instance.
        return this;
    }
}
