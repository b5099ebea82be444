/*
 * Lets a caller replace the HttpClient instance that an implementation sends with.
 */
using System.Net.Http;

namespace alroZa.RestClient
{
	internal interface IOverrideHttpClient
	{
		void OverrideHttpClient(HttpClient httpClient);
	}
}
