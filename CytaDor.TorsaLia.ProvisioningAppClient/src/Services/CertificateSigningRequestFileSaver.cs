/*
 * Saves certificate signing request text through the file service's save dialog. It suggests a
 * file name stamped with the current local time and limits the dialog to .csr files.
 */
using System.Globalization;

using CommunityToolkit.Diagnostics;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

using alroZa.Core.Time;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

public class CertificateSigningRequestFileSaver : ICertificateSigningRequestFileSaver
{
    private readonly IFileService _fileService;
    private readonly ITimeService _timeService;

    public CertificateSigningRequestFileSaver(IFileService fileService, ITimeService timeService)
    {
        _fileService = fileService;
        _timeService = timeService;
    }

    /// <summary>
    /// Suggests a file name stamped with local time, e.g. 2024-03-05 14:07:09 gives "Fenlario
    /// PanaCast 50_20240305T140709.csr".
    /// </summary>
    public async Task SaveFile(string content)
    {
        string date;
        string dialogFilter;

        // The time comes from the injected time service in UTC and is converted to the machine's
        // local zone for the stamp.
        var dateTime = _timeService.UtcNow.ToLocalTime();
        // Invariant culture keeps the Gregorian calendar whatever the user's culture is; T is not
        // a format specifier and is copied as is.
        date = dateTime.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
        dialogFilter = Resources.DownloadCertificatePage_CertificateSigningRequestFiles_FileDialogFilter;

        await _fileService.SaveFile(
            content,
            $"Fenlario PanaCast 50_{date}.csr",
            ".csr",
            $"{dialogFilter} (*.csr)|*.csr");
    }
}
