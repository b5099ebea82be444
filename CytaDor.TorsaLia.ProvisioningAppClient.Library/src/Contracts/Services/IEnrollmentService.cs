/*
 * Starts enrollment, cancellable by token, or joining a meeting room, and creates enrollment
 * instance ids; disposal is asynchronous.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

public interface IEnrollmentService : IAsyncDisposable
{
    string CreateEnrollmentInstanceId();
    Task InitiateEnrollment( CancellationToken token );
    Task InitiateJoinMeetingRoom();
}
