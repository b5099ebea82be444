/*
 * Joins a base URL and a relative path with exactly one slash between them, trimming slashes or
 * backslashes on both sides of the joint.
 */
using System;
using System.Globalization;
using alroZa.Core;

namespace CytaDor.TorsaLia.RestClient;

public static class UriUtils
{
    public static Uri UrlCombine(Uri baseUrl, string relativePath)
    {
        ArgumentNullException.ThrowIfNull(baseUrl);
        return new Uri(UrlCombine(baseUrl.AbsoluteUri, relativePath));
    }

    public static string UrlCombine(string baseUrl, string relativeUrl)
    {
        Arg.NotNullOrEmpty(baseUrl, nameof(baseUrl));
        if (string.IsNullOrWhiteSpace(relativeUrl))
        {
            return baseUrl;
        }

        baseUrl = baseUrl.TrimEnd('/', '\\');
        relativeUrl = relativeUrl.TrimStart('/', '\\');
        return string.Format(
            CultureInfo.InvariantCulture,
            "{0}/{1}",
            baseUrl,
            relativeUrl
        );
    }
}
