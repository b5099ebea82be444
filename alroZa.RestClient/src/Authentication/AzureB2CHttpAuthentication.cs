/*
 * Gets a bearer token from the Azure B2C token provider using tenant, client, application URI,
 * policy and user credentials, and puts it in the Authorization header. The configuration check
 * reuses the same lookup and treats a blank token or an UnauthorizedException as not configured.
 */
using alroZa.Core.Exceptions;
using alroZa.RestClient.B2C;

using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public class AzureB2CHttpAuthentication : HttpAuthentication
	{
		public string Tenant { get; set; }
		public string ClientId { get; set; }
		public Uri ApplicationIdUri { get; set; }
		public string Policy { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }

		internal override async Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			string token = await GetToken(services.AzureB2CAccessTokenProvider);
			headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
		}

		internal override async Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			try
			{
				return !string.IsNullOrWhiteSpace(await GetToken(services.AzureB2CAccessTokenProvider));
			}
			catch (UnauthorizedException)
			{
				return false;
			}
		}

		private async Task<string> GetToken(IAzureB2CAccessTokenProvider azureB2CAccessTokenProvider)
		{
			// Any null setting returns null without contacting the provider, which makes
			// IsConfiguredCorrectly report false; exceptions other than UnauthorizedException
			// still propagate.
			if (Tenant == null ||
				ClientId == null ||
				ApplicationIdUri == null ||
				Policy == null ||
				Username == null ||
				Password == null)
			{
				return null;
			}

			return await azureB2CAccessTokenProvider.GetAccessTokenAsync(Tenant, ClientId, ApplicationIdUri, Policy, Username, Password);
		}
	}
}
