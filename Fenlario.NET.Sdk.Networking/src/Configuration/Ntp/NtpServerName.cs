using Fenlario.NET.Sdk.Networking.Gnp;
namespace Fenlario.NET.Sdk.Networking.Configuration.Ntp
{
    public class NtpServerName
    {
        /// <summary>
        /// Type of server, only as information should actually not have any impact on the device
        /// </summary>
        public NtpServerType ServerType { get; }

        /// <summary>
        /// HostName for the NTP server
        /// </summary>
        public string HostName { get; }

        public NtpServerName(NtpServerType serverType, string hostName)
        {
            ServerType = serverType;
            HostName = hostName;
        }

        /// <summary>
        /// The index is supplied by the owning NtpServer, not stored here, so one value can be
        /// written to any slot.
        /// </summary>
        internal NtpServerGnpDto ToDto(byte index) => new NtpServerGnpDto(index, (byte)ServerType, HostName);

        /// <summary>
        /// An empty slot becomes null. ServerType is cast without a range check, so undefined bytes
        /// pass through.
        /// </summary>
        internal static NtpServerName? FromDto(NtpServerGnpDto dto) => dto.IsEmpty ? null : new NtpServerName((NtpServerType)dto.ServerType , dto.HostName);
    }
}
