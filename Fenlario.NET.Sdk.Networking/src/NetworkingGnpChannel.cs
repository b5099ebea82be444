/*
 * Wraps a device's GNP channel so that every read, read-with-params and write waits at least 8000
 * ms for an answer, whatever shorter timeout the caller passes; addresses and events are passed
 * through unchanged. The inner channel is cast to IConnectionGnpChannel on each call and for
 * Events, so it must implement that interface as well.
 */
using System;
using System.Collections.Generic;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.Networking {
    /// <summary>
    /// A GNP channel with extended response times.
    /// </summary>
    internal class NetworkingGnpChannel : IGnpChannel, IConnectionGnpChannel {
        /// <summary>
        /// Floor for all response timeouts; Math.Max below lets callers raise it but never lower
        /// it.
        /// </summary>
        private const int DefaultNetworkingTimeoutMs = 8000;

        private readonly IGnpChannel innerChannel;


        public NetworkingGnpChannel(IGnpChannel innerChannel) {
            this.innerChannel = innerChannel;
        }


        public GnpAddress PrimaryAddress => innerChannel.PrimaryAddress;

        public IEnumerable<GnpAddress> Addresses => innerChannel.Addresses;

        public IObservable<GnpPacket> Events => ((IConnectionGnpChannel) innerChannel).Events;


        /// <summary>
        /// With the default 2500 ms, Math.Max(2500, 8000) sends 8000 to the inner channel; a caller
        /// passing 10000 keeps 10000.
        /// </summary>
        public IObservable<R> Read<R>(IGnpReadCommand<R> read, GnpAddress destination, int timeoutMs = 2500) {
            return ((IConnectionGnpChannel) innerChannel).Read(read, destination,
                Math.Max(timeoutMs, DefaultNetworkingTimeoutMs));
        }


        public IObservable<R> ReadWithParams<R, W>(IGnpReadWriteCommand<R, W> readWrite, W value,
            GnpAddress destination, int timeoutMs = 2500) {
            return ((IConnectionGnpChannel) innerChannel).ReadWithParams(readWrite, value, destination,
                Math.Max(timeoutMs, DefaultNetworkingTimeoutMs));
        }


        /// <summary>
        /// Events wait for no reply, so there is no timeout to extend and the call is forwarded as
        /// is.
        /// </summary>
        public void SendEvent<E>(IGnpWriteCommand<E> ev, E value, GnpAddress destination) {
            ((IConnectionGnpChannel) innerChannel).SendEvent(ev, value, destination);
        }


        public IObservable<bool> Write<W>(IGnpWriteCommand<W> write, W value, GnpAddress destination,
            int timeoutMs = 2500) {
            return ((IConnectionGnpChannel) innerChannel).Write(write, value, destination,
                Math.Max(timeoutMs, DefaultNetworkingTimeoutMs));
        }
    }
}
