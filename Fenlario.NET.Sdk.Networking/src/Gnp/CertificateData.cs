/*
 * Pairs a certificate slot id with the file name it is stored under. The fixed slots are shared
 * static instances, and NTP server roots are made on demand from an index.
 */
using System;
using System.Linq.Expressions;

namespace Fenlario.NET.Sdk.Networking.Gnp
{
    class CertificateData
    {
        public static readonly CertificateData Device = new CertificateData(0, "device.crt");
        public static readonly CertificateData ProxyRoot = new CertificateData(1, "custom_ca_root.crt");
        public static readonly CertificateData ServerIdentity = new CertificateData(2, "i8021x_server_ca.crt");
        public static readonly CertificateData ClientIdentity = new CertificateData(3, "i8021x_client.crt");
        public static readonly CertificateData IotEdgeDevice = new CertificateData(9, "iotedge_dev_cert.pem");
        public static readonly CertificateData IotEdgePk = new CertificateData(10, "iotedge_dev_pk.pem");

        public Byte Id { get; }
        public String FileName { get; }

        public CertificateData(byte id, string fileName)
        {
            Id = id;
            FileName = fileName;
        }

        public static CertificateData CreateNtpRoot(int index)
        {
            // The id is index plus 3, and the D1 format writes at least one digit. Index 1 gives
            // id 4 with "ntp_server1_ca.crt", and index 10 gives id 13 with "ntp_server10_ca.crt".
            return new CertificateData((byte)(index + 3), $"ntp_server{index:D1}_ca.crt");
        }
    }
}
