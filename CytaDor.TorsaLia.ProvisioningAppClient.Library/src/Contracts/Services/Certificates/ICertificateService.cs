namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.Certificates;

public interface ICertificateService
{
    /// <summary>
    /// Processes a certificate from text, potentially filtering content to include only
    /// the certificate data.
    /// </summary>
    /// <param name="text">
    /// The certificate text, which may include both the certificate and additional information
    /// such as when certutil is used on a windows machine.
    /// </param>
    /// <returns>
    /// A string containing the processed certificate. This will strip out any non-certificate
    /// information from the input text.
    /// </returns>
    Task<string> GetCertificateFromText(string text);

    /// <summary>
    /// Reads a certificate from a file, optionally processing the certificate.
    /// </summary>
    /// <param name="filePath">The path to the file containing the certificate.</param>
    /// <returns>
    /// A string containing the certificate data, processed as necessary. This may involve
    /// extracting the certificate information if the input content includes additional data.
    /// </returns>
    Task<string> GetCertificateFromFile(string filePath);
}
