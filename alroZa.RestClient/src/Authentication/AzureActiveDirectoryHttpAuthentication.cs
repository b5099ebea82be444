/*
 * Adds an Azure Active Directory bearer token to outgoing request headers, using five settable
 * credential properties and the token provider taken from the shared services bundle. Header setup
 * and the configuration check both go through GetToken, so each call asks the provider again.
 */
using alroZa.Core.Exceptions;
using alroZa.RestClient.AzureActiveDirectory;

using System;
using System.ComponentModel;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	/// <summary>
	/// This is an obsolete version of <see cref="EntraClientSecretHttpAuthentication" /> using the deprecated Azure Active Directory authentication.
	/// </summary>
    [Description("Obsolete. Use EntraClientSecretHttpAuthentication instead")]
	public class AzureActiveDirectoryHttpAuthentication : HttpAuthentication
	{
		public string AzureActiveDirectoryHost { get; set; }
		public string AzureActiveDirectoryDomain { get; set; }

		public string TargetApplicationId { get; set; }
		public string ClientApplicationId { get; set; }
		public string ClientApplicationSecret { get; set; }

		internal override async Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			string token = await GetToken(services.AzureActiveDirectoryAccessTokenProvider);
			headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
		}

		/// <summary>
		/// Only UnauthorizedException is turned into false, and any other exception from the
		/// provider reaches the caller. A null or whitespace token also counts as not configured.
		/// </summary>
		internal override async Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			try
			{
				return !string.IsNullOrWhiteSpace(await GetToken(services.AzureActiveDirectoryAccessTokenProvider));
			}
			catch (UnauthorizedException)
			{
				return false;
			}
		}

		private async Task<string> GetToken(IAzureActiveDirectoryAccessTokenProvider provider)
		{
			// A single null property skips the provider call and yields null. Empty strings are
			// not caught here and are passed on to the provider.
			if (AzureActiveDirectoryHost == null ||
				AzureActiveDirectoryDomain == null ||
				TargetApplicationId == null ||
				ClientApplicationId == null ||
				ClientApplicationSecret == null)
			{
				return null;
			}

			return await provider.GetAccessTokenForAzureActiveDirectoryAsync(AzureActiveDirectoryHost, AzureActiveDirectoryDomain, TargetApplicationId, ClientApplicationId, ClientApplicationSecret);
		}
	}
}
