/*
 * Turns a certificate read from a file, or given as PEM text, into a PEM string that holds only
 * the certificate, using CertificateToString. Both public methods log any failure and rethrow it
 * as a CryptographicException that carries no inner exception, so callers see one exception type
 * whatever went wrong.
 */
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.Certificates;

[RegisterAsGlobalSingleton]
public class CertificateService : ICertificateService
{
    private readonly IFileSystemWrapper _fileSystemWrapper;
    private readonly ILog _log;

    public CertificateService(IFileSystemWrapper fileSystemWrapper, ILog log)
    {
        _fileSystemWrapper = fileSystemWrapper;
        _log = log;
    }

    public async Task<string> GetCertificateFromFile(string filePath)
    {
        try
        {
            // The whole file is copied into memory because the X509Certificate2 constructor used
            // here takes a byte array.
            using var certificateStream = _fileSystemWrapper.OpenRead(filePath);
            using var memStream = new MemoryStream();
            await certificateStream.CopyToAsync(memStream);
            var certificate = new X509Certificate2(memStream.ToArray());
            return CertificateToString(certificate);
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception was thrown when trying to read certificate from file at path: '{filePath}'.", filePath);
            throw new CryptographicException($"Exception was thrown when trying to read certificate from file at path: '{filePath}'.");
        }
    }

    public async Task<string> GetCertificateFromText(string text)
    {
        try
        {
            // CreateFromPem needs a PEM certificate block in the text. The result is wrapped in an
            // already completed task, so no real asynchronous work happens.
            var certificate = X509Certificate2.CreateFromPem(text);
            return await Task.FromResult(CertificateToString(certificate));
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception was thrown when trying to create certificate from text. Text content not shown for security reasons.");
            throw new CryptographicException("Exception was thrown when trying to create certificate from text.");
        }
    }

    private string CertificateToString(X509Certificate2 certificate)
    {
        // Export with X509ContentType.Cert writes only the DER certificate, so any private key is
        // dropped. The Base64 body is one unwrapped line between the markers, and each line ends
        // with Environment.NewLine.
        var base64Certificate = Convert.ToBase64String(certificate.Export(X509ContentType.Cert));
        var builder = new StringBuilder();
        builder.AppendLine("-----BEGIN CERTIFICATE-----");
        builder.AppendLine(base64Certificate);
        builder.AppendLine("-----END CERTIFICATE-----");
        return builder.ToString();
    }
}
