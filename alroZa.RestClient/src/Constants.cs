/*
 * Holds a shared relative URL for the test-connection path.
 */
namespace alroZa.RestClient
{
	internal static class Constants
	{
		public const string DefaultRelativeTestConnectionUrl = "api/v1/testconnection";
	}
}
