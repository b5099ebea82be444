/*
 * Named service definition with base URI, authentication and custom headers; its attribute allows
 * several implementations in IoC.
 */
using alroZa.Core.IoC;
using alroZa.RestClient.Authentication;

using System;
using System.Collections.Generic;

namespace alroZa.RestClient
{
	[RegisterMultipleImplementationsInIoc]
	public interface IRestService
	{
		string Name { get; }
		Uri BaseUri { get; }
		HttpAuthentication Authentication { get; }
		Dictionary<string, string> CustomHeaders { get; }
	}
}
