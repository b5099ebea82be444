/*
 * Runs the version validator as a smoke check and reports one pass/fail status to the feedback,
 * logging the errors when validation fails.
 */
using System.Threading.Tasks;
using alroZa.Core.Logging;
using alroZa.Core.Monitoring;

namespace alroZa.Core.Versioning;

internal class VersionSmokeCheck: ISmokeCheck
{
    private readonly IVersionValidator _validator;
    private readonly ILog _log;

    public VersionSmokeCheck(IVersionValidator validator, ILog log)
    {
        _validator = validator;
        _log = log;
    }
        
    public Task PerformChecks(ICheckFeedback feedback)
    {
        // Set to true only after the assertion returns without throwing.
        bool success = false;
        // Only VersionValidationException is caught; any other exception escapes before a status
        // is reported.
        try
        {
            _validator.AssertAllNugetReferenceVersions();
            success = true;
        }
        catch (VersionValidationException e)
        {
            _log.Error(e, "Used set of alroZa packages is not a valid combination: {errors}", e.Message);
        }
            
        feedback.ReportStatus("Validate alroZa package versions", success, HealthResult.Unhealthy);
        return Task.CompletedTask;
    }
}
