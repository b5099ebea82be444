/*
 * Holds fixed string labels for analytics events: outcomes and login or origin variants. The
 * values mix spaces and underscores, so they must match exactly. Because each is const, it is
 * inlined wherever it is used.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

public static class EventType
{
    public const string Clear = "clear";
    public const string Fail = "fail";
    public const string NoNetworkDetected = "no network detected";
    public const string Progress = "progress";
    public const string Start = "start";
    public const string Success = "success";
    public const string WithLogin = "with_login";
    public const string WithoutLogin = "without_login";
    public const string FromProvisioningCode = "from_provisioning_code";
}
