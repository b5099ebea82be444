/*
 * Sends Username and Password as an HTTP Basic Authorization header, and the configuration check
 * always passes.
 */
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace alroZa.RestClient.Authentication
{
	public class BasicHttpAuthentication : HttpAuthentication
	{
		public string Password { get; set; }
		public string Username { get; set; }

		internal override Task<bool> IsConfiguredCorrectly(IHttpAuthenticationServices services)
		{
			return Task.FromResult(true);
		}

		internal override Task SetupAuthenticationHeaders(HttpRequestHeaders headers, IHttpAuthenticationServices services)
		{
			// Joins the two with a colon, UTF-8 encodes the result and base64s it, so "user" and
			// "pw" give "dXNlcjpwdw=="; a null part is concatenated as empty.
			var bytes = new System.Text.UTF8Encoding().GetBytes(Username + ":" + Password);
			headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(bytes));
			return Task.CompletedTask;
		}
	}
}
