/*
 * Polls a device's deletion status over the GNP channel every 100 ms until it reports Done, and
 * the polling can be cancelled with a token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Files.Gnp;

namespace Fenlario.NET.Sdk.Files
{
    internal class FileDeletionHandle
    {
        private static readonly TimeSpan deletionPollInterval = TimeSpan.FromMilliseconds(100);

        private readonly IGnpChannel gnpChannel;

        internal FileDeletionHandle(IGnpChannel gnpChannel)
        {
            this.gnpChannel = gnpChannel;
        }


        public async Task<DeletionStatus> GetStatus()
        {
            return await this.gnpChannel.Read<DeletionStatus>(FileCommand.GetDeletionStatus).FirstAsync();
        }

        public Task AwaitFileDeletion()
        {
            return AwaitFileDeletion(CancellationToken.None);
        }

        public async Task AwaitFileDeletion(CancellationToken token)
        {
            // The status is read before the first delay, so a deletion that has already finished
            // returns at once. Cancellation is checked only between reads, and a token cancelled
            // during the delay makes Task.Delay throw.
            while (await GetStatus() != DeletionStatus.Done)
            {
                token.ThrowIfCancellationRequested();
                await Task.Delay(deletionPollInterval, token);
            }
        }
    }
}
