/*
 * Adds the JSON settings file and environment variables as configuration sources to a supplied
 * builder.
 */
using alroZa.Core.Settings.Configuration;
using Microsoft.Extensions.Configuration;

namespace alroZa.Core.Configuration;

internal class ConfigurationExtender : IConfigurationExtender
{
	public void ExtendConfiguration(IConfigurationBuilder builder) 
	{
		// The file may be missing, and environment variables are added later, so they override
		// matching keys from it.
		builder
			.AddJsonFile(ConfigurationConstants.ConfigurationFileName, true)
			.AddEnvironmentVariables();
	}
}
