/*
 * Names the two byte codes for a proxy configuration action.
 */
namespace Fenlario.NET.Sdk.Networking.Gnp
{
    internal enum NetProxyCfgAction : byte
    {
        Delete = 0x00,
        Install = 0x01
    }
}
