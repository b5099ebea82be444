/*
 * Represents one indexed NTP server entry on the device. It acts as its own name setting and owns
 * a root certificate installer keyed by the same index. Reads and writes go through the channel as
 * DTOs carrying that index. Clear removes the name first and then the certificate.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;
using Fenlario.NET.Sdk.Networking.Gnp;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Networking.Configuration.Ntp
{
    internal class NtpServer : INtpServer, INetworkSetting<NtpServerName>
    {
        private readonly IGnpChannel gnpChannel;
        private readonly byte index;

        public INetworkSetting<NtpServerName> Name => this;
        public ICertificateInstaller RootCertificateInstaller { get; }

        public NtpServer(byte index, IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
        {
            this.gnpChannel = gnpChannel;
            this.index = index;
            RootCertificateInstaller = new CertificateInstaller(CertificateData.CreateNtpRoot(index), gnpChannel, fileExplorer);
        }

        /// <summary>
        /// Deleting writes an entry with the no-server type and a null host name for this index.
        /// </summary>
        public Task Delete() => gnpChannel.Write(NetworkingCommands.WriteNtpSecConfig, new NtpServerGnpDto(index, NtpServerGnpDto.NoServerType, null)).FirstAsync().ToTask();

        public async Task<NtpServerName> Read()
        {
            var dto = await gnpChannel
                .ReadWithParams<NtpServerGnpDto, byte>(NetworkingCommands.ReadNtpSecConfig, index)
                .FirstAsync();

            // FromDto returns null when the device reports an empty entry, so callers must handle
            // a missing name.
            return NtpServerName.FromDto(dto);
        }

        public Task Update(NtpServerName value) => gnpChannel.Write(NetworkingCommands.WriteNtpSecConfig, value.ToDto(index)).FirstAsync().ToTask();

        public async Task Clear()
        {
            await Name.Delete();
            await RootCertificateInstaller.Uninstall();
        }
    }
}
