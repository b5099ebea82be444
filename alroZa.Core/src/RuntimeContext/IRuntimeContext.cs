/*
 * Internal host environment flags, exposed as three independent read-only booleans.
 */
namespace alroZa.Core.RuntimeContext
{
    internal interface IRuntimeContext
    {
        bool IsManagedIdentityAvailable { get; }

        bool IsDevelopment { get; }

        bool IsRunningOnBuildAgent { get; }
    }
}
