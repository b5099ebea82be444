using Azure.Core;

using System;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication;

/// <summary>
/// Http authentication that makes use of Microsoft Entra client credentials via the Microsoft Entra client secret credential.
/// </summary>
public class EntraClientSecretHttpAuthentication : HttpAuthentication
{
	/// <summary>
	/// Construct a EntraClientSecretHttpAuthentication instance using the provided Microsoft Entra client credentials.
	/// </summary>
	/// <param name="tenantId">The id of the Entra tenant that the client application was registered in.</param>
	/// <param name="resource">The id of the Entra (or resource provider such as an external API) entry that the client secret and client application id are configured in.</param>
	/// <param name="clientApplicationId">The Entra client application id of the client. This can be obtained by querying Microsoft Entra.</param>
	/// <param name="clientApplicationSecret">The Entra client application secret of the client. This can be obtained by querying Microsoft Entra.</param>
	public EntraClientSecretHttpAuthentication(string tenantId, string resource, string clientApplicationId, string clientApplicationSecret)
	{
		this._tenantId = tenantId;
		this._resource = resource;
		this._clientApplicationId = clientApplicationId;
		this._clientApplicationSecret = clientApplicationSecret;
	}

	private string _tenantId { get; set; }

	private string _resource { get; set; }

	private string _clientApplicationId { get; set; }
	private string _clientApplicationSecret { get; set; }

	/// <summary>
	/// Any exception while fetching counts as misconfigured. An empty token still gives true,
	/// because the token itself is not checked.
	/// </summary>
	internal override async Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
	{
		try
		{
			await this.GetAccessToken(services);
			return true;
		}
		catch
		{
			return false;
		}
	}

	internal override async Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
	{
		string token = await this.GetAccessToken(services);
		headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
	}

	/// <summary>
	/// A credential is requested from the factory on every call; whether it is reused depends on
	/// the factory.
	/// </summary>
	private async Task<string> GetAccessToken(IHttpAuthenticationServices authServices)
	{
		ArgumentNullException.ThrowIfNull(authServices, nameof(authServices));

		var credential = authServices.EntraClientSecretCredentialFactory.GetTokenCredential(this._tenantId, this._clientApplicationId, this._clientApplicationSecret);
		string[] scopes = [$"{this._resource}/.default"];
		// The tenant is passed both to the credential and to the request context.
		var tokenRequestContext = new TokenRequestContext(scopes: scopes, tenantId: this._tenantId);
		// CancellationToken.None, so a token fetch cannot be cancelled from here.
		var accessToken = await credential.GetTokenAsync(tokenRequestContext, CancellationToken.None);

		return accessToken.Token;
	}
}
