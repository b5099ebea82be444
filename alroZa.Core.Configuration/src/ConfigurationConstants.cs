/*
 * Holds the name of the JSON settings file that the configuration extender loads.
 */
namespace alroZa.Core.Configuration;

internal static class ConfigurationConstants
{
	public const string ConfigurationFileName = "appsettings.json";
}
