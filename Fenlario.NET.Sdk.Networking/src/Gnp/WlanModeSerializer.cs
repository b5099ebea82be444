/*
 * Converts between WiFiAccessProtocol and the device's two-byte form. The access byte is 0 for
 * none, 1 for WPA and 2 for WPA2. The authentication byte is 1 for EAP, 2 for PSK, and 3 or 4 for
 * their fast-transition forms. Parsing throws InvalidPayloadException on any other pair.
 * Serializing splits a protocol into the two bytes, and the fast-transition flag goes into the
 * authentication byte.
 */
using System;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking.Gnp;

internal class WlanModeSerializer
{
    internal const byte AccessAuthNone = 0;
    internal const byte AccessWpa = 1;
    internal const byte AccessWpa2 = 2;

    internal const byte AuthEap = 1;
    internal const byte AuthPsk = 2;
    internal const byte AuthFtEap = 3;
    internal const byte AuthFtPsk = 4;

    public static WiFiAccessProtocol ParseAccessProtocol(byte access, byte auth)
    {
        // Zero in either byte means None whatever the other holds, so (2, 0) and (0, 3) both give
        // None. Otherwise EAP against PSK picks enterprise or personal, and the access byte picks
        // WPA or WPA2. Fast-transition variants give the same protocol, so (2, 4) gives
        // Wpa2Personal.
        return (access, auth) switch
        {
            (AccessAuthNone, _) or (_, AccessAuthNone) => WiFiAccessProtocol.None,
            (AccessWpa, AuthEap) or (AccessWpa, AuthFtEap) => WiFiAccessProtocol.WpaEnterprise,
            (AccessWpa2, AuthEap) or (AccessWpa2, AuthFtEap) => WiFiAccessProtocol.Wpa2Enterprise,
            (AccessWpa, AuthPsk) or (AccessWpa, AuthFtPsk) => WiFiAccessProtocol.WpaPersonal,
            (AccessWpa2, AuthPsk) or (AccessWpa2, AuthFtPsk) => WiFiAccessProtocol.Wpa2Personal,
            _ => throw new InvalidPayloadException($"Unknown WLAN access and authentication bytes: 0x{access:X02}, 0x{auth:X02}")
        };
    }

    /// <summary>
    /// Zero is accepted and gives false, matching the None case of ParseAccessProtocol; only 3 and
    /// 4 give true.
    /// </summary>
    public static bool ParseFastTransition(byte auth) => auth switch
    {
        AccessAuthNone or AuthEap or AuthPsk => false,
        AuthFtEap or AuthFtPsk => true,
        _ => throw new InvalidPayloadException($"Unknown WLAN authentication byte: 0x{auth:x02}")
    };

    /// <summary>
    /// The WPA check runs before the WPA2 check, and a protocol that is neither None nor in either
    /// group throws ArgumentException.
    /// </summary>
    public static byte SerializeAccessProtocol(WiFiAccessProtocol access)
    {
        if (access == WiFiAccessProtocol.None)
        {
            return AccessAuthNone;
        }

        if (access.IsWpa())
        {
            return AccessWpa;
        }

        if (access.IsWpa2())
        {
            return AccessWpa2;
        }

        throw UnknownAccess(access);
    }

    /// <summary>
    /// None yields 0 whatever fastTransition is, so the flag is not kept for an open network. An
    /// enterprise protocol with fastTransition true yields 3, and a personal one yields 4.
    /// </summary>
    public static byte SerializeAuth(WiFiAccessProtocol access, bool fastTransition)
    {
        if (access == WiFiAccessProtocol.None)
        {
            return AccessAuthNone;
        }

        if (access.IsEnterprise())
        {
            return fastTransition ? AuthFtEap : AuthEap;
        }

        if (access.IsPersonal())
        {
            return fastTransition ? AuthFtPsk : AuthPsk;
        }

        throw UnknownAccess(access);
    }

    private static ArgumentException UnknownAccess(WiFiAccessProtocol access)
        => new($"This shouldn't happen. Unknown WiFiAccessProtocol: {access}", nameof(access));
}
