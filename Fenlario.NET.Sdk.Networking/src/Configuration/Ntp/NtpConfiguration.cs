/*
 * Exposes the device's NTP settings: a single enable flag, read and written over the GNP channel,
 * and a fixed list of five server entries. Clear goes through those entries one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration.Ntp
{
    internal class NtpConfiguration : INtpConfiguration
    {
        private const int NtpServersCount = 5;
        private readonly IGnpChannel gnpChannel;

        public NtpConfiguration(IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
        {
            this.gnpChannel = gnpChannel;
            // Range(1, 5) yields 1, 2, 3, 4 and 5, so the first server gets index 1, not 0. Each
            // index is cast to byte.
            Servers         = Enumerable.Range(1, NtpServersCount)
                                  .Select(index => new NtpServer((byte) index, gnpChannel, fileExplorer))
                                  .ToArray();
        }

        /// <inheritdoc />
        public IReadOnlyList<INtpServer> Servers { get; }

        /// <inheritdoc />
        public Task<bool> IsEnabled()
        {
            return gnpChannel.Read(NetworkingCommands.NtpSecEnable).FirstAsync()
                              .ToTask();
        }

        /// <inheritdoc />
        public Task SetEnabled(bool isEnabled)
        {
            return gnpChannel.Write(NetworkingCommands.NtpSecEnable, isEnabled).FirstAsync()
                              .ToTask();
        }

        /// <inheritdoc />
        public async Task Clear()
        {
            // The servers are cleared sequentially in index order, each awaited before the next.
            // If one Clear throws, the servers after it are not cleared.
            foreach (var server in Servers)
            {
                await server.Clear();
            }
        }
    }
}
