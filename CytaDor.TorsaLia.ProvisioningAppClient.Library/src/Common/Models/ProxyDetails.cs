/*
 * Validates proxy settings and turns them into a proxy URL string. IsValid collects the names of
 * properties that fail its checks, and ToString formats a URL only when IsValid reports no
 * failures. SanitizeInput strips a leading scheme prefix from the username, password and server
 * address before they are checked or formatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

public class ProxyDetails
{
    public string Password { get; init; }

    [System.ComponentModel.DataAnnotations.Required]
    public ProxyType? ProxyType { get; init; }

    [System.ComponentModel.DataAnnotations.Required]
    public string ServerAddress { get; init; }

    [System.ComponentModel.DataAnnotations.Required]
    public int? ServerPort { get; init; }

    [System.ComponentModel.DataAnnotations.Required]
    public string TenantId { get; init; }

    public string Username { get; init; }

    /// <summary>
    /// Returns null rather than an empty list when everything passes, so callers test for null.
    /// Username and password must be either both set or both blank after sanitizing.
    /// </summary>
    public IEnumerable<string> IsValid()
    {
        var missingProperties = new List<string>(6);

        var hasUsername = !string.IsNullOrWhiteSpace(SanitizeInput(Username));
        var hasPassword = !string.IsNullOrWhiteSpace(SanitizeInput(Password));

        if (hasUsername && !hasPassword)
        {
            missingProperties.Add(nameof(Password));
        }

        if (!ProxyType.HasValue)
        {
            missingProperties.Add(nameof(ProxyType));
        }

        if (ServerAddress is not null)
        {
            if (string.IsNullOrWhiteSpace(SanitizeInput(ServerAddress)))
            {
                missingProperties.Add(nameof(ServerAddress));
            }
        }
        else
        {
            missingProperties.Add(nameof(ServerAddress));
        }

        // Zero and negative ports are rejected, but there is no upper bound.
        if (!ServerPort.HasValue || ServerPort <= 0)
        {
            missingProperties.Add(nameof(ServerPort));
        }

        // IsNullOrEmpty is used here, so a whitespace-only TenantId passes.
        if (string.IsNullOrEmpty(TenantId))
        {
            missingProperties.Add(nameof(TenantId));
        }

        if (hasPassword && !hasUsername)
        {
            missingProperties.Add(nameof(Username));
        }

        // Field failures are returned first, so the Uri check below runs only when every field is
        // present.
        if (missingProperties.Any())
        {
            return missingProperties;
        }

        try
        {
            var sanitizedServerAddress = SanitizeInput(ServerAddress);

            // The enum name becomes the scheme and the port is left out, so only the address is
            // parsed; a UriFormatException is reported against ServerAddress.
            var _ = new Uri($"{ProxyType}://{sanitizedServerAddress}");
        }
        catch (UriFormatException)
        {
            missingProperties.Add(nameof(ServerAddress));
            return missingProperties;
        }

        return null;
    }
    public override string ToString()
    {
        var validateResult = IsValid();
        if (validateResult is not null)
        {
            return string.Empty;
        }

        var protocol = ProxyType?.ToString().ToLowerInvariant();
        var username = SanitizeInput(Username);
        var password = SanitizeInput(Password);
        var serverAddress = SanitizeInput(ServerAddress);

        // Credentials appear only when both are non-blank, and they are escaped, so "p@ss" becomes
        // "p%40ss".
        if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
        {
            return $"{protocol}://{serverAddress}:{ServerPort}";
        }

        return $"{protocol}://{Uri.EscapeDataString(username)}:{Uri.EscapeDataString(password)}@{serverAddress}:{ServerPort}";
    }

    /// <summary>
    /// Removes any protocol paths that could be in the input.
    /// </summary>
    /// <param name="input">Input address for the input.</param>
    /// <returns>Sanitized input.</returns>
    private string SanitizeInput(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return string.Empty;
        }

        return Regex.Replace(input, @"^\w+://", string.Empty, RegexOptions.None, TimeSpan.FromMilliseconds(100));
    }
}
