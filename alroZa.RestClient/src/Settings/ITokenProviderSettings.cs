/*
 * Tenant and resource used by managed-identity token requests.
 */
namespace alroZa.RestClient.Settings
{
	public interface ITokenProviderSettings
	{
		string Tenant { get; }
		string Resource { get; }
	}
}
