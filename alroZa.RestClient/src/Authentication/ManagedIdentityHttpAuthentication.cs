/*
 * Obtains a bearer token through the Azure Active Directory token-provider factory, for the
 * resource and tenant given by the injected settings, and writes it into the Authorization header.
 * The configuration check runs the same lookup and maps any exception, including a null services
 * argument, to false.
 */
using alroZa.RestClient.Settings;

using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public class ManagedIdentityHttpAuthentication : HttpAuthentication
	{
		private readonly ITokenProviderSettings _settings;

		public ManagedIdentityHttpAuthentication(ITokenProviderSettings settings)
		{
			_settings = settings;
		}

		internal override async Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			try
			{
				await GetAccessToken(services);
				return true;
			}
			catch
			{
				return false;
			}
		}

		internal override async Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			string token = await GetAccessToken(services);
			headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
		}

		private async Task<string> GetAccessToken(IHttpAuthenticationServices authServices)
		{
			ArgumentNullException.ThrowIfNull(authServices, nameof(authServices));

			// A provider is built from the factory and the credential factory on every call, so
			// nothing is cached here.
			return await authServices
				.AzureActiveDirectoryTokenProviderFactory
				.GetTokenProvider(authServices.CredentialFactory)
				.GetAccessTokenAsync(_settings.Resource, _settings.Tenant);
		}
	}
}
