/*
 * Builds the five-byte payload that names a certificate and what to do with it: install it, delete
 * the transferred copy or delete the installed one. Because the constructor is private, instances
 * come only from the three factory methods, which fix the action code.
 */
using Fenlario.NET.Sdk.Utilities;
using System;

namespace Fenlario.NET.Sdk.Networking.Gnp
{
    class CertificateAction : IEquatable<CertificateAction>
    {
        private const UInt16 CertificateUpdateVersion = 0;

        public const byte InstallAction = 0;
        public const byte DeleteTransferredAction = 1;
        public const byte DeleteInstalledAction = 2;

        private readonly UInt16 certificateId;
        private readonly byte action;

        private CertificateAction(UInt16 certificateId, byte action)
        {
            this.certificateId = certificateId;
            this.action = action;
        }

        /// <summary>
        /// Layout is bytes 0–1 for the version (always 0), bytes 2–3 for the certificate id and
        /// byte 4 for the action, both numbers little-endian. For example, Install(0x0102) gives 00
        /// 00 02 01 00.
        /// </summary>
        public byte[] Serialize()
        {
            var serialized = new byte[5];
            BitTranslator.WriteLittleEndianTo(CertificateUpdateVersion, serialized, 0);
            BitTranslator.WriteLittleEndianTo(certificateId, serialized, 2);
            serialized[4] = action;
            return serialized;
        }

        /// <summary>
        /// The version is a constant, so comparing the id and the action is enough for value
        /// equality.
        /// </summary>
        public bool Equals(CertificateAction other)
        {
            return other != null && this.certificateId == other.certificateId && this.action == other.action;
        }

        public override bool Equals(object obj)
        {
            return obj is CertificateAction action && Equals(action);
        }

        public override int GetHashCode()
        {
            int hashCode = 611876372;
            hashCode = hashCode * -1521134295 + certificateId.GetHashCode();
            hashCode = hashCode * -1521134295 + action.GetHashCode();
            return hashCode;
        }

        public static CertificateAction Install(UInt16 certificateId)
        {
            return new CertificateAction(certificateId, InstallAction);
        }

        public static CertificateAction DeleteTransferred(UInt16 certificateId)
        {
            return new CertificateAction(certificateId, DeleteTransferredAction);
        }

        public static CertificateAction DeleteInstalled(UInt16 certificateId)
        {
            return new CertificateAction(certificateId, DeleteInstalledAction);
        }
    }
}
