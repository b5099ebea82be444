/*
 * Looks up a registered REST service by its name.
 */
namespace alroZa.RestClient
{
	internal interface IRestServiceProvider
	{
		IRestService GetRestServiceByName(string serviceName);
	}
}
