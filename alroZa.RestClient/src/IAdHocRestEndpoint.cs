/*
 * Describes a one-off endpoint by base address, authentication and extra headers; its attribute
 * keeps it out of IoC registration.
 */
using alroZa.Core.IoC;
using alroZa.RestClient.Authentication;

using System;
using System.Collections.Generic;

namespace alroZa.RestClient
{
	[DoNotRegisterInIoc]
	public interface IAdHocRestEndpoint
	{
		Uri BaseUri { get; }
		HttpAuthentication Authentication { get; }
		Dictionary<string, string> CustomHeaders { get; }
	}
}
