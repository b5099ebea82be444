/*
 * Maps a single RemoteManagementSystem value onto two independent boolean device flags, one for
 * each system, which are read and written over the GNP channel. Read turns the flag pair back into
 * one value. Update writes both flags in an order that never turns the chosen flag on while the
 * other is still on. Delete reuses Update.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    internal class RemoteManagementSystemSetting: IRemoteManagementSystemSetting
    {
        private readonly IGnpChannel gnpChannel;

        public RemoteManagementSystemSetting(IGnpChannel gnpChannel)
        {
            this.gnpChannel = gnpChannel;
        }

        /// <inheritdoc />
        public Task Delete()
        {
            // This writes false to both flags through the None branch of Update.
            return Update(RemoteManagementSystem.None);
        }

        /// <inheritdoc />
        public async Task<RemoteManagementSystem> Read()
        {
            // TorsaLia is checked first. If both flags are somehow set, Read reports
            // TorsaLia.
            var torsaLia      = await TorsaLiaRemoteManagementEnabled();
            if (torsaLia)
            {
                return RemoteManagementSystem.TorsaLia;
            }

            // This is reached only when the TorsaLia flag is false, so the second device read is
            // skipped whenever TorsaLia is enabled.
            var fenlarioXpress2   = await FenlarioXpress2RemoteManagementEnabled();
            if (fenlarioXpress2)
            {
                return RemoteManagementSystem.FenlarioXpress2;
            }

            return RemoteManagementSystem.None;
        }

        /// <inheritdoc />
        public async Task Update(RemoteManagementSystem value)
        {
            // None clears both flags, TorsaLia first.
            if (value == RemoteManagementSystem.None)
            {
                await Disable(NetworkingCommands.TorsaLiaRemoteManagementEnabled);
                await Disable(NetworkingCommands.FenlarioXpress2RemoteManagementEnabled);
            }
            else if (value == RemoteManagementSystem.TorsaLia)
            {
                // The other flag is disabled before the chosen one is enabled. If the enable write
                // fails, the device is left with neither flag on rather than both.
                await Disable(NetworkingCommands.FenlarioXpress2RemoteManagementEnabled);
                await Enable(NetworkingCommands.TorsaLiaRemoteManagementEnabled);
            }
            else
            {
                // Any value that is neither None nor TorsaLia lands here and enables
                // FenlarioXpress2.
                await Disable(NetworkingCommands.TorsaLiaRemoteManagementEnabled);
                await Enable(NetworkingCommands.FenlarioXpress2RemoteManagementEnabled);
            }
        }

        /// <inheritdoc />
        public Task<bool> TorsaLiaRemoteManagementEnabled()
        {
            return gnpChannel.Read(NetworkingCommands.TorsaLiaRemoteManagementEnabled).FirstAsync().ToTask();
        }

        /// <inheritdoc />
        public Task<bool> FenlarioXpress2RemoteManagementEnabled()
        {
            return gnpChannel.Read(NetworkingCommands.FenlarioXpress2RemoteManagementEnabled).FirstAsync().ToTask();
        }

        private Task<bool> Disable(IGnpWriteCommand<bool> setting)
        {
            return SetEnabled(setting, false);
        }

        private Task<bool> Enable(IGnpWriteCommand<bool> setting)
        {
            return SetEnabled(setting, true);
        }

        /// <summary>
        /// This returns the first value emitted by the write. Disable and Enable are thin wrappers
        /// that fix isEnabled to false or true.
        /// </summary>
        private Task<bool> SetEnabled(IGnpWriteCommand<bool> setting, bool isEnabled)
        {
            return gnpChannel.Write(setting, isEnabled).FirstAsync().ToTask();
        }
    }
}
