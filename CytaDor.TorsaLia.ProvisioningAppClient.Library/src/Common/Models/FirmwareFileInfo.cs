using System;
using System.IO;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

/// <summary>
/// Represents required information about a firmware file
/// </summary>
/// <param name="Info">The <see cref="FileInfo"/> of the file.</param>
/// <param name="Version">The firmware version contained in the <see cref="Info"/> object.</param>
/// <param name="FullName">An identifying name of the firmware, composed of the firmware name,
/// firmware version and platform the firmware is intended for</param>
public record FirmwareFileInfo(FileInfo Info, Version Version, string FullName);
