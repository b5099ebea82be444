/*
 * Lets a URI setting be updated from a string; the Uri constructor throws on a null, malformed or
 * relative string.
 */
namespace Fenlario.NET.Sdk.Networking.Configuration;

using System;
using System.Threading.Tasks;

public static class UriNetworkSettingExtensions
{
    public static Task Update(this INetworkSetting<Uri> setting, string uri)
        => setting.Update(new Uri(uri));
}
