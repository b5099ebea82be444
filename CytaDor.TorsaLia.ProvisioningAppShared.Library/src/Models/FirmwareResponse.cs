/*
 * Record pairing a firmware Version with its Checksum and Uri.
 */
using System;

namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Models
{
    public record FirmwareResponse(Version Version, Checksum Checksum, Uri Uri);
}
