/*
 * Pairs an external process's joined standard output with its exit code.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

public record OutputWithExitCode(string Output, int ExitCode);
