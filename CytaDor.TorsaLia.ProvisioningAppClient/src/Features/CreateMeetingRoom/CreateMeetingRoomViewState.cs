/*
 * Lists the screens for naming a meeting room, with Default as zero.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.CreateMeetingRoom;

public enum CreateMeetingRoomViewState
{
    Default,
    EnterName,
    ValidateName,
    InvalidName
}
