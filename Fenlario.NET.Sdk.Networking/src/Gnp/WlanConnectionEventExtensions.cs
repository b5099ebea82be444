/*
 * Turns a failed WLAN connection event into the reason carried by a WiFi connect exception. Only
 * the five listed events are accepted, so callers must pass a failure event. Any other value
 * throws ArgumentException.
 */
using System;
using Fenlario.NET.Sdk.Networking.WiFiConnection;

namespace Fenlario.NET.Sdk.Networking.Gnp;

internal static class WlanConnectionEventExtensions
{
    public static WiFiConnectExceptionReason ToErrorType(this WlanConnectionEvent evt)
    {
        // ConnectionFailed has no more specific reason and maps to Unknown.
        return evt switch
        {
            WlanConnectionEvent.AuthFailed => WiFiConnectExceptionReason.EapFailure,
            WlanConnectionEvent.ConnectionFailed => WiFiConnectExceptionReason.Unknown,
            WlanConnectionEvent.NetworkNotFound => WiFiConnectExceptionReason.WrongNameOrProtocol,
            WlanConnectionEvent.WrongConfig => WiFiConnectExceptionReason.InvalidDeviceConfig,
            WlanConnectionEvent.WrongPsk => WiFiConnectExceptionReason.WrongPassword,
            _ => throw new ArgumentException($"{evt} is not an error", nameof(evt))
        };
    }
}
