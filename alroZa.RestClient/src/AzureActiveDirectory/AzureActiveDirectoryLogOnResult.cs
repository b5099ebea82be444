/*
 * JSON shape of an Azure Active Directory sign-in response, with fields mapped through Newtonsoft
 * property names.
 */
using Newtonsoft.Json;

using System;

namespace alroZa.RestClient.AzureActiveDirectory
{
	internal class AzureActiveDirectoryLogOnResult
	{
		[JsonProperty("token_type")]
		public string TokenType { get; set; }

		[JsonProperty("access_token")]
		public string AccessToken { get; set; }

		[JsonProperty("expires_on")]
		public long ExpiresOnInUnixTime { get; set; }

		/// <summary>
		/// Reads expires_on as seconds since the Unix epoch, giving a UTC offset.
		/// </summary>
		public DateTimeOffset ExpiresOn => DateTimeOffset.FromUnixTimeSeconds(this.ExpiresOnInUnixTime);
	}
}
