using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Configuration.Ntp
{
    /// <summary>
    /// Values start at 1. A slot written with type 0 is the cleared state.
    /// </summary>
    public enum NtpServerType : byte
    {
        /// <summary>
        /// NTP server using a secure connection
        /// </summary>
        NtsServer = 1,

        /// <summary>
        /// NTP server using an unsecure connection
        /// </summary>
        NtpServer = 2,

        /// <summary>
        /// Group of NTP servers using an unsecure connection
        /// </summary>
        NtpPool = 3
    }

    /// <summary>
    /// Servers is a fixed list of device slots. Clear empties each slot rather than shrinking the
    /// list.
    /// </summary>
    public interface INtpConfiguration
    {
        /// <summary>
        /// Check if Network Time Protocol is enabled
        /// </summary>
        /// <returns>True, if NTP is enabled</returns>
        Task<bool> IsEnabled();

        /// <summary>
        /// Enable/Disable Network Time Protocol
        /// </summary>
        /// <param name="isEnabled">If true, then enable NTP</param>
        Task SetEnabled(bool isEnabled);

        /// <summary>
        /// List of NTP servers
        /// </summary>
        IReadOnlyList<INtpServer> Servers { get; }

        /// <summary>
        /// Clear all servers and certificate
        /// </summary>
        Task Clear();
    }
}
