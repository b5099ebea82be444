namespace CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

/// <summary>
/// What an error overlay shows. The code is a number; callers holding an error-code enum pass its
/// value.
/// </summary>
public class ErrorDetails(int errorCode, string header, string description, string action)
{
    public int ErrorCode { get; } = errorCode;

    public string HeaderText { get; } = header;

    public string CopyText { get; } = description;

    public string ActionText { get; } = action;
}
