/*
 * Maps the deletion status reply: first payload byte zero means InProgress, anything else Done.
 */
namespace Fenlario.NET.Sdk.Files
{
    public enum DeletionStatus
    {
        InProgress,
        Done
    }
}
