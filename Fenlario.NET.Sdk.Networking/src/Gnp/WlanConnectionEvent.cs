/*
 * Gives names to the numeric wireless connection event codes, from Connected through failure
 * reasons.
 */
namespace Fenlario.NET.Sdk.Networking.Gnp
{
    internal enum WlanConnectionEvent
    {
        Connected = 0x00,
        Disconnected = 0x01,
        NetworkNotFound = 0x02,
        ConnectionFailed = 0x03,
        AuthFailed = 0x04,
        WrongPsk = 0x05,
        WrongConfig = 0x80
    }
}
