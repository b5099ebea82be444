using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// None (0) means remote management is disabled.
    /// </summary>
    public enum RemoteManagementSystem : byte
    {
        /// <summary>
        /// Disabled
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Fenlario Xpress 2
        /// </summary>
        FenlarioXpress2 = 0x1,

        /// <summary>
        /// Fenlario Plus
        /// </summary>
        TorsaLia = 0x2
    }

    /// <summary>
    /// The two checks are convenience reads of the same setting. At most one of them can be true at
    /// a time.
    /// </summary>
    public interface IRemoteManagementSystemSetting : INetworkSetting<RemoteManagementSystem>
    {
        /// <summary>
        /// Indicate if RemoteManagementSystem is Fenlario Xpress 2
        /// </summary>
        /// <returns>True if current RemoteManagementSystem is Fenlario Xpress 2</returns>
        Task<bool> FenlarioXpress2RemoteManagementEnabled();

        /// <summary>
        /// Indicate if RemoteManagementSystem is Fenlario Plus
        /// </summary>
        /// <returns>True if current RemoteManagementSystem is Fenlario Plus</returns>
        Task<bool> TorsaLiaRemoteManagementEnabled();
    }
}
