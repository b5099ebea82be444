namespace Fenlario.NET.Sdk.Networking.Gnp
{
    /// <summary>
    /// Byte values sent on the command channel.
    /// </summary>
    internal enum NetProxyCfgAction : byte
    {
        Delete = 0x00,
        Install = 0x01,
        /// <summary>
        /// Update installs the newly written config file, the same action as Install.
        /// </summary>
        Update = 0x01
    }
}
