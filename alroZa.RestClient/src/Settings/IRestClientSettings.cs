/*
 * Gives a service's test-connection URL, either an override or a default.
 */
namespace alroZa.RestClient.Settings
{
	internal interface IRestClientSettings
	{
		string GetOverrideRelativeTestConnectionUrlOrDefault(string serviceName);
	}
}
