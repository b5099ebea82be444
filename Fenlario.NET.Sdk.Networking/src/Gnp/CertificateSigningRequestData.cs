/*
 * Pairs a certificate signing request slot id with its file name. The device and client-identity
 * requests are exposed as shared static instances.
 */
using System;

namespace Fenlario.NET.Sdk.Networking.Gnp
{
    class CertificateSigningRequestData
    {
        public static readonly CertificateSigningRequestData Device = new CertificateSigningRequestData(0, "device.csr");
        public static readonly CertificateSigningRequestData ClientIdentity = new CertificateSigningRequestData(1, "i8021x_client.csr");

        public Byte Id { get; }
        public String FileName { get; }

        public CertificateSigningRequestData(byte id, string fileName)
        {
            Id = id;
            FileName = fileName;
        }
    }
}
