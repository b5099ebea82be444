/*
 * Contract that reports, as a boolean, whether a given REST service connection works.
 */
using System.Threading.Tasks;

namespace alroZa.RestClient.Health
{
	internal interface IHealthRestClient
	{
		Task<bool> TestConnection(IRestService restService);
	}
}
